using Spine.Unity;
using UnityEngine;

/// <summary>
/// The pet's look: plays its Spine animation for its state (asleep, sick, angry or well), any
/// named animation asked for, and shows the dirt on it while it is dirty.
/// </summary>
public class CharacterAnimationController : MonoBehaviour
{
	// Below this hygiene (of 10000) the pet looks dirty.
	const int DIRTY_HYGIENE = 3000;

	public GameObject dirtyLook;

	SkeletonAnimation skeletonAnimation;

	void Awake()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		Singleton<PlayerController>.I.characterAnimationController = this;
	}

	/// <summary>
	/// Loops the animation of the pet's state; the dirty look follows the same state.
	/// </summary>
	public void SetAnimationForCurrentState()
	{
		skeletonAnimation.AnimationState.SetAnimation(0, GetAnimationForCurrentState(), true);
		CheckDirtyStatus();
	}

	/// <summary>
	/// Plays an animation by name; one that does not loop is followed by the state's animation.
	/// The mix time is Spine's blend between the two, which the animation has no use for here.
	/// </summary>
	public void SetAnimationByName(string name, bool loop, float mix)
	{
		skeletonAnimation.AnimationState.SetAnimation(0, name, loop);
		if (!loop)
		{
			skeletonAnimation.AnimationState.AddAnimation(0, GetAnimationForCurrentState(), true, 0);
		}
	}

	public string GetCurrentAnimationName()
	{
		return skeletonAnimation.AnimationName;
	}

	public void CheckDirtyStatus()
	{
		dirtyLook.SetActive(Singleton<PlayerController>.I.status.Hygiene < DIRTY_HYGIENE);
	}

	string GetAnimationForCurrentState()
	{
		PlayerController.Status status = Singleton<PlayerController>.I.status;
		if (status.isSleeping)
		{
			return "sleep";
		}
		if (status.isSick)
		{
			return "idle_sick";
		}
		if (status.currentCharacterStatus == CHARACTER_STATUS.ANGRY)
		{
			return "idle_angry";
		}
		return "idle_normal_movetail";
	}
}
