// Stand-in for spine-unity's SkeletonGraphic: the UI form of a skeleton, its AnimationState advanced each frame by game time.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonGraphic : MonoBehaviour
	{
		// Kept outside the component's fields, so a copy made by Instantiate gets its own.
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<SkeletonGraphic, Spine.AnimationState> states = new System.Runtime.CompilerServices.ConditionalWeakTable<SkeletonGraphic, Spine.AnimationState>();
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<SkeletonGraphic, Spine.Skeleton> skeletons = new System.Runtime.CompilerServices.ConditionalWeakTable<SkeletonGraphic, Spine.Skeleton>();

		public Spine.AnimationState AnimationState { get { return states.GetValue(this, k => new Spine.AnimationState()); } }

		public Spine.Skeleton Skeleton { get { return skeletons.GetValue(this, k => new Spine.Skeleton()); } }

		void Update()
		{
			AnimationState.Update(Time.deltaTime);
		}
	}
}
