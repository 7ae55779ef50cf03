// Stand-in for spine-unity's SkeletonGraphic: the UI form of a skeleton, its AnimationState advanced each frame by game time.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonGraphic : MonoBehaviour
	{
		[System.NonSerialized] Spine.AnimationState animationState;
		[System.NonSerialized] Spine.Skeleton skeleton;
		[System.NonSerialized] SkeletonGraphic stateOwner;

		// Made on first use; a copy made by Instantiate gets its own.
		void Ensure()
		{
			if (animationState == null || stateOwner != this)
			{
				animationState = new Spine.AnimationState();
				skeleton = new Spine.Skeleton();
				stateOwner = this;
			}
		}

		public Spine.AnimationState AnimationState { get { Ensure(); return animationState; } }

		public Spine.Skeleton Skeleton { get { Ensure(); return skeleton; } }

		void Update()
		{
			AnimationState.Update(Time.deltaTime);
		}
	}
}
