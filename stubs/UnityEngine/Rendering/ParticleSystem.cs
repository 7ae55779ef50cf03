// Stand-in for UnityEngine.ParticleSystem: an emitter that is playing or stopped; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
