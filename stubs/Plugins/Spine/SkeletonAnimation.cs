// Stand-in for spine-unity's SkeletonAnimation: a component whose AnimationState advances each frame by game time times timeScale.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public bool loop;
		public float timeScale = 1f;

		[System.NonSerialized] Spine.AnimationState animationState;
		[System.NonSerialized] SkeletonAnimation stateOwner;

		// Made on first use; a copy made by Instantiate gets its own.
		public Spine.AnimationState AnimationState
		{
			get
			{
				if (animationState == null || stateOwner != this)
				{
					animationState = new Spine.AnimationState();
					stateOwner = this;
				}
				return animationState;
			}
		}

		public Spine.AnimationState state { get { return AnimationState; } }

		// Setting a new name plays it on track 0 with the current loop setting; the same name goes on playing.
		public string AnimationName
		{
			get
			{
				TrackEntry e = AnimationState.GetCurrent(0);
				return e == null ? null : e.Animation.name;
			}
			set
			{
				if (value == AnimationName) return;
				if (string.IsNullOrEmpty(value)) AnimationState.ClearTracks();
				else AnimationState.SetAnimation(0, value, loop);
			}
		}

		void Update()
		{
			AnimationState.Update(Time.deltaTime * timeScale);
		}
	}
}
