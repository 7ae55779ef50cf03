/*
 * Plays a four-part Spine intro on this object, then shows an adoption popup where the player
 * picks a nickname before going to the loading scene. Awake loads the game state first. If the
 * intro was already seen, Awake loads the loading scene at once and sets goToLoadingScene, and
 * since Awake runs before Start, Start then skips the intro. The popup appears only after intro4
 * completes, and the nick button fades the screen to black before it stores the nick and leaves.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class IntroAnimationController : MonoBehaviour
{
    public GameObject popupAdopt;
    public SkeletonAnimation popupAnimation;
    public InputField textInput;
    public Text errorLabel;
    public Button setNickButton;
    public Image blackFront;
    public bool goToLoadingScene;

    // Use this for initialization
    void Awake()
    {
        Singleton<GameController>.I.Load();
        if (GC.I().introViewed == true)
        {
            goToLoadingScene = true;
            Singleton<SceneLoader>.I.Load("LoadingScene");
        }
    }

    // Use this for initialization
    void Start()
    {
        if (goToLoadingScene) return;

        GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "intro1", false);
        GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "intro2", false);
        GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "intro3", false);
        GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "intro4", false);

        // Complete fires for each queued animation, so the name check limits the popup sequence to
        // the end of intro4. The sequence waits 0.5 s, fades the popup in over 0.4 s, waits 1.4 s
        // more, then plays popup once and loops popup_idle.
        GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.TrackEntry trackEntry)
        {
            if (trackEntry.Animation.name == "intro4")
            {
                Sequence s = DOTween.Sequence();
                s.AppendInterval(0.5f);
                s.AppendCallback(() => {

                    popupAdopt.gameObject.SetActive(true);
                    popupAdopt.GetComponent<CanvasGroup>().DOFade(1.0f, 0.4f);
                });

                s.AppendInterval(1.4f);
                s.AppendCallback(() => {
                    popupAnimation.gameObject.SetActive(true);
                    popupAnimation.AnimationState.SetAnimation(0, "popup", false);
                    popupAnimation.AnimationState.AddAnimation(0, "popup_idle", true);

                });

            }
        };

    }

    public void SetNickButtonPressed()
    {
        textInput.text = textInput.text.Replace("'", string.Empty);
        // An empty field is accepted and becomes the default nick when the fade ends. Disabling
        // the button keeps a second press from starting another fade and scene load.
        if (validateNick(textInput.text) || textInput.text == string.Empty)
        {
            setNickButton.interactable = false;
            blackFront.GetComponent<Image>().DOFade(1.0f, 2.4f).OnComplete(() =>
            {
                Singleton<PlayerController>.I.Nick = textInput.text == string.Empty ? "Mimitos" : textInput.text;
                GC.I().introViewed = true;
                Singleton<SceneLoader>.I.Load("LoadingScene");
            });
        }
        else
        {

            errorLabel.text = "NICK INVÁLIDO, DEBE TENER MÁS DE 3 CARÁCTERES Y NO PUEDE CONTENER CARÁCTERES EXTRAÑOS.";
            Sequence s = DOTween.Sequence();
            s.Append(errorLabel.DOFade(1.0f, 0.2f));
            s.AppendInterval(3.0f);
            s.Append(errorLabel.DOFade(0, 0.2f));
        }
    }

    private bool validateNick(string nick)
    {
        string[] bannedStrings = new string[] { "--", ";--", ";", "/*", "*/" , "@@", "@" };

        // Both length limits are inclusive, so 3 to 15 characters pass. For example, "ab" fails on
        // length and "cat@home" fails on the "@" substring.
        if (nick.Length < 3 || nick.Length > 15) return false;

        foreach (string s in bannedStrings)
        {
            if (nick.Contains(s)) return false;
        }

        return true;
    }

}
