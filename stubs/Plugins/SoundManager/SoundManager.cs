// Stand-in for the game's variant of EazyTools' SoundManager: keeps its sounds and music by id, playing, paused or stopped; plays nothing.
using System.Collections.Generic;
using UnityEngine;

namespace EazyTools.SoundManager
{
	public class SoundManager : Singleton<SoundManager>
	{
		// The id of the music last started with PlayMusic.
		public int mainMusicId = -1;

		readonly Dictionary<int, Audio> sounds = new Dictionary<int, Audio>();
		readonly Dictionary<int, Audio> music = new Dictionary<int, Audio>();

		public int PlaySound(AudioClip clip, float volume = 1, float pitch = 1, bool loop = false, double delay = 0)
		{
			Audio audio = new Audio(sounds, clip, loop, volume, pitch, (float)delay);
			return audio.audioID;
		}

		public static int PlayMusic(AudioClip clip, bool loop = false, bool fadeIn = false)
		{
			return PlayMusic(clip, 1, loop, false, fadeIn ? 1 : 0, 1, 1);
		}

		// New music takes over from the music playing.
		public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist, float fadeInSeconds, float fadeOutSeconds, float currentMusicfadeOutSeconds)
		{
			StopAllMusic(currentMusicfadeOutSeconds);
			Audio audio = new Audio(I.music, clip, loop, volume, 1, 0);
			I.mainMusicId = audio.audioID;
			return audio.audioID;
		}

		public static Audio GetSoundAudio(int audioID)
		{
			Audio a;
			return I.sounds.TryGetValue(audioID, out a) ? a : null;
		}

		public static Audio GetMusicAudio(int audioID)
		{
			Audio a;
			return I.music.TryGetValue(audioID, out a) ? a : null;
		}

		public static void StopSound(int audioID)
		{
			Audio a = GetSoundAudio(audioID);
			if (a != null) a.Stop();
		}

		public static void StopAll()
		{
			StopAllMusic(0);
			StopAllSounds(0);
		}

		// Nothing is heard, so the fade-out ends at once.
		public static void StopAllMusic(float fadeOutSeconds)
		{
			foreach (Audio a in new List<Audio>(I.music.Values)) a.Stop();
		}

		public static void StopAllSounds(float fadeOutSeconds)
		{
			foreach (Audio a in new List<Audio>(I.sounds.Values)) a.Stop();
		}

		public static void PauseAll()
		{
			PauseAllSounds();
			foreach (Audio a in I.music.Values) a.paused = true;
		}

		public static void ResumeAll()
		{
			ResumeAllSounds();
			foreach (Audio a in I.music.Values) a.paused = false;
		}

		public static void PauseAllSounds()
		{
			foreach (Audio a in I.sounds.Values) a.paused = true;
		}

		public static void ResumeAllSounds()
		{
			foreach (Audio a in I.sounds.Values) a.paused = false;
		}

		// Unpaused audio runs on in real time; a non-looping one ends after its delay and its clip's length (one second).
		void Update()
		{
			foreach (Audio a in new List<Audio>(sounds.Values)) a.Advance(Time.unscaledDeltaTime);
			foreach (Audio a in new List<Audio>(music.Values)) a.Advance(Time.unscaledDeltaTime);
		}
	}
}
