// Stand-in for spine-csharp's AnimationState: per track, the playing animation and a queue; each plays for a set time, then raises Complete.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		// How long one animation (one loop of a looping one) lasts, in game seconds at time scale 1.
		public const float AnimationDuration = 1f;
		const float Eps = 1e-4f;

		public delegate void TrackEntryDelegate(TrackEntry trackEntry);

		public event TrackEntryDelegate Complete;

		class Track
		{
			public TrackEntry current;
			public readonly Queue<TrackEntry> queue = new Queue<TrackEntry>();
		}

		readonly Dictionary<int, Track> tracks = new Dictionary<int, Track>();

		Track GetTrack(int trackIndex)
		{
			Track t;
			if (!tracks.TryGetValue(trackIndex, out t))
			{
				t = new Track();
				tracks[trackIndex] = t;
			}
			return t;
		}

		// Replaces what the track plays and drops its queue.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Track t = GetTrack(trackIndex);
			t.queue.Clear();
			t.current = new TrackEntry(animationName, loop, 0);
			return t.current;
		}

		// Queues after what the track plays; a delay above 0 waits that long once it is its turn.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay = 0)
		{
			Track t = GetTrack(trackIndex);
			TrackEntry e = new TrackEntry(animationName, loop, delay > 0 ? delay : 0);
			if (t.current == null) t.current = e;
			else t.queue.Enqueue(e);
			return e;
		}

		public void ClearTracks()
		{
			tracks.Clear();
		}

		internal TrackEntry GetCurrent(int trackIndex)
		{
			Track t;
			return tracks.TryGetValue(trackIndex, out t) ? t.current : null;
		}

		// Moves every track on by delta seconds. Each time an entry ends (a looping one: ends a loop) it
		// raises Complete, and the next queued entry, if any, takes over.
		internal void Update(float delta)
		{
			foreach (Track t in new List<Track>(tracks.Values))
			{
				float remaining = delta;
				while (t.current != null)
				{
					TrackEntry e = t.current;
					if (!e.Loop && e.completions > 0)
					{
						if (t.queue.Count == 0) break;
						t.current = t.queue.Dequeue();
						continue;
					}
					float edge = e.delay + AnimationDuration * (e.completions + 1);
					if (e.time + remaining < edge - Eps)
					{
						e.time += remaining;
						break;
					}
					remaining = System.Math.Max(0, remaining - (edge - e.time));
					e.time = edge;
					e.completions++;
					e.RaiseComplete();
					if (Complete != null) Complete(e);
					if (t.current != e) break;
					if (t.queue.Count > 0) t.current = t.queue.Dequeue();
				}
			}
		}
	}
}
