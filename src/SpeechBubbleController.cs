/*
 * Shows a tappable speech bubble over the modal canvas and, on tap, runs a callback and removes
 * it. Both factory methods build it from the SpeechBubble prefab, fade it in, grow the bubble from
 * a squashed small scale with an overshoot ease, and after 0.15 s can start a random talk
 * animation on the player character. The inversed form ends with a negative x scale to mirror the
 * bubble and flips the text back so it still reads left to right. A tap disables the button,
 * shrinks and fades the bubble, invokes the callback, and destroys the object 0.4 s later.
 */
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SpeechBubbleController : MonoBehaviour
{
	public Text text;
	public GameObject bubble;
	public UnityEngine.Events.UnityAction onClickCallback;

	public static void CreateSpeechBubble(string text, Vector2 position, UnityAction onClickCallback, bool animateCharacter = true)
	{
		GameObject popup = Instantiate(Resources.Load("Prefabs/SpeechBubble")) as GameObject;
		SpeechBubbleController script = popup.GetComponent<SpeechBubbleController>();
		script.name = "SpeechBubbleController";
		script.text.text = text;
		script.onClickCallback = onClickCallback;
		script.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);

		script.GetComponent<CanvasGroup>().DOFade(1, .2f);

		script.bubble.transform.position = position;
		script.bubble.transform.localScale = new Vector3(.3f, .2f);
		script.bubble.transform.DOScale(new Vector3(.7f, .7f, .7f), .2f).SetEase(Ease.OutBack);
        DOVirtual.DelayedCall(.15f, () =>
        {
            if (animateCharacter){
                            // Integer Random.Range(1, 6) yields 1 to 5, picking talk01 to talk05.
                            Singleton<PlayerController>.I.characterAnimationController.SetAnimationByName("talk0" + Random.Range(1, 6), true, .2f);
                        }});
    }

	public static void CreateInversedSpeechBubble(string text, Vector2 position, UnityAction onClickCallback, bool animateCharacter = true)
	{
		GameObject popup = Instantiate(Resources.Load("Prefabs/SpeechBubble")) as GameObject;
		SpeechBubbleController script = popup.GetComponent<SpeechBubbleController>();
		script.name = "SpeechBubbleController";
		script.text.text = text;
		script.onClickCallback = onClickCallback;
		script.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);

		script.GetComponent<CanvasGroup>().DOFade(1, .2f);

		script.bubble.transform.position = position;
		script.bubble.transform.localScale = new Vector3(.3f, .2f);
		script.bubble.transform.DOScale(new Vector3(-.7f, .7f, .7f), .2f).SetEase(Ease.OutBack);
		// A zero-duration tween sets the text's x scale to -1 at once, cancelling the bubble's
		// mirroring for the text.
		script.text.gameObject.transform.DOScale(new Vector3(-1, 1, 1), 0);
        DOVirtual.DelayedCall(.15f, () =>
        {
            if (animateCharacter)
            {
                Singleton<PlayerController>.I.characterAnimationController.SetAnimationByName("talk0" + Random.Range(1, 6), true, .2f);
            }
        });
    }

    public void SpeechBubbleTouched()
	{
		// Disabled first so taps during the fade cannot run the callback again.
		GetComponent<Button>().interactable = false;
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonBackClick);
		bubble.transform.DOScale(new Vector3(.3f, .3f, 1), .2f).SetEase(Ease.InBack);
		GetComponent<CanvasGroup>().DOFade(0, .2f).OnComplete(() =>
		{
			onClickCallback.Invoke();
			DOVirtual.DelayedCall(.4f, () =>
			{
				DestroyObject(gameObject);
			});
		});
	}
}
