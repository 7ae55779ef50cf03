// Stand-in for the AudioSource an EazyTools Audio plays through: its clip and settings; nothing is heard.
using UnityEngine;

namespace EazyTools.SoundManager
{
	public class AudioSource
	{
		public AudioClip clip;
		public float volume;
		public bool loop;
	}
}
