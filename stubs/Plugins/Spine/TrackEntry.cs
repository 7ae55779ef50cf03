// Stand-in for spine-csharp's TrackEntry and Animation: one queued animation on a track, with its Complete event.
namespace Spine
{
	public class TrackEntry
	{
		internal readonly float delay;
		internal float time;
		internal int completions;

		public Animation Animation { get; private set; }
		public bool Loop { get; private set; }

		public event AnimationState.TrackEntryDelegate Complete;

		internal TrackEntry(string animationName, bool loop, float delay)
		{
			Animation = new Animation(animationName);
			Loop = loop;
			this.delay = delay;
		}

		internal void RaiseComplete()
		{
			if (Complete != null) Complete(this);
		}
	}

	public class Animation
	{
		internal readonly string name;

		public Animation(string name)
		{
			this.name = name;
		}
	}
}
