// Stand-in for EazyTools' Audio: one sound or piece of music the SoundManager keeps, with its id, clip and state.
using System.Collections.Generic;
using UnityEngine;

namespace EazyTools.SoundManager
{
	public class Audio
	{
		static int nextId;

		readonly Dictionary<int, Audio> owner;
		float elapsed;

		public int audioID { get; private set; }
		public AudioClip clip { get; private set; }
		public bool loop { get; private set; }
		public float volume { get; private set; }
		public float pitch { get; private set; }
		public float delay { get; private set; }
		public bool paused { get; internal set; }

		// Its source while it plays; null once it has ended or been stopped.
		public AudioSource audioSource { get; private set; }

		internal Audio(Dictionary<int, Audio> owner, AudioClip clip, bool loop, float volume, float pitch, float delay)
		{
			this.owner = owner;
			this.clip = clip;
			this.loop = loop;
			this.volume = volume;
			this.pitch = pitch;
			this.delay = delay;
			audioID = ++nextId;
			audioSource = new AudioSource { clip = clip, volume = volume, loop = loop };
			owner.Add(audioID, this);
		}

		internal void Advance(float seconds)
		{
			if (paused) return;
			elapsed += seconds;
			if (!loop && elapsed >= delay + ClipLength) Stop();
		}

		// Clips carry no length here, so each plays for one second.
		const float ClipLength = 1f;

		public void Stop()
		{
			owner.Remove(audioID);
			audioSource = null;
		}
	}
}
