// Stand-in for spine-unity's SkeletonAnimation: a component whose AnimationState advances each frame by game time times timeScale.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public bool loop;
		public float timeScale = 1f;

		// Kept outside the component's fields, so a copy made by Instantiate gets its own.
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<SkeletonAnimation, Spine.AnimationState> states = new System.Runtime.CompilerServices.ConditionalWeakTable<SkeletonAnimation, Spine.AnimationState>();

		public Spine.AnimationState AnimationState { get { return states.GetValue(this, k => new Spine.AnimationState()); } }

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
