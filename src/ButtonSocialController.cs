/*
 * Drives a pop-up social menu: PressSocialButton opens it by fading in the background and
 * stretching the button container up from zero height, and closes it by hiding both at once. The
 * isOpened flag is the only state. The favourites and best-of-day handlers route through
 * PressSocialButton, so pressing either one flips the menu. PressVisitButton instead opens a
 * two-choice tooltip whose actions also flip it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSocialController : MonoBehaviour
{

    public Image background;
    public GameObject buttonsContainer;

    public GameObject lineFavs;
    public GameObject buttonFavs;
    
    public GameObject lineVisit;
    public GameObject buttonVisit;
        
    public GameObject lineBestOfDay;
    public GameObject buttonBestOfDay;

    public NotificationBadgeController badge;
    
    /// <summary>
    /// False at start, matching the hidden state set in Start, and flipped only by
    /// PressSocialButton.
    /// </summary>
    bool isOpened;

    void Start()
    {
        buttonsContainer.SetActive(false);
        background.gameObject.SetActive(false);
        
        // While TUT_EXTERIOR.IsActive() returns true at start, the backdrop's Button is
        // non-interactable, so it registers no clicks.
        if (TUT_EXTERIOR.IsActive())
        {
            background.GetComponent<Button>().interactable = false;
        }
    }

    public void PressSocialButton()
    {
        if(isOpened)
        {
            isOpened = false;
            Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUISwitchOff);
            buttonsContainer.GetComponent<CanvasGroup>().DOFade(0, .2f);
            // Closing leaves the container at scale Y 0 and alpha 0, which is the collapsed state
            // the open branch starts from. Vector2 converts to a Vector3 with z set to 0.
            buttonsContainer.transform.localScale = new Vector2(1,0);
            buttonsContainer.GetComponent<CanvasGroup>().alpha=0f;
            buttonsContainer.SetActive(false);
            background.gameObject.SetActive(false);
        }
        else
        {
            isOpened=true;
            Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUISwitchOn);
            buttonsContainer.SetActive(true);
            // The dimmed background shows behind the menu and fades in with it.
            background.gameObject.SetActive(true);
            // Every open resets scale, alpha and backdrop colour first, so the tweens below always
            // start from the same values.
            buttonsContainer.transform.localScale = new Vector2(1,0);
            buttonsContainer.GetComponent<CanvasGroup>().alpha=0f;
            background.color = new Color(1,1,1,0f);

            buttonsContainer.GetComponent<CanvasGroup>().DOFade(1f, 0.15f);
            background.DOColor(new Color(1,1,1,0.5f), 0.15f);
            // Scale Y grows from 0 to 1 over 0.3 s with OutBack, which overshoots past 1 before
            // settling. Both fades finish earlier, at 0.15 s.
            buttonsContainer.transform.DOScaleY(1, 0.3f).SetEase(Ease.OutBack);
        }
    }

    public void PressFavsButton()
    {
        
        Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        // open social menu with favs tabs
        PressSocialButton();
        
    }
    
    public void PressVisitButton(GameObject target)
    {
        
        // The tooltip is anchored to the pressed target. Its first choice just flips the menu. The
        // second opens a text-input popup that calls SearchPlayer back, then flips the menu.
        ModalTooltip mtp = ModalTooltip.CreateI(target, false);
        mtp.Show(20f, true, 999f, true);
        
        ModalTooltipDetails ttdet = new ModalTooltipDetails();
        ttdet.button1Details = new EventButtonDetails()
        {
            buttonTitle = "ALEATORIO",
            buttonColor = BUTTON_COLOR.GOLD,
            action = PressSocialButton
        };
        
        ttdet.button2Details = new EventButtonDetails()
        {    
            buttonTitle = "BUSCAR",
            buttonColor = BUTTON_COLOR.GOLD,
            action = () => {PopupSimpleInput.Create("BUSCAR JUGADOR","INTRODUCE EL IDENTIFICADOR DEL JUGADOR AL QUE QUIERAS BUSCAR","#XXXXX", SearchPlayer); PressSocialButton();}
        };
        
        
        mtp.NewChoice(ttdet);

        Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        // visit a player
        
    }
    
    public void PressBestOfDayButton()
    {

        Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        // open social menu with ranking tab
        PressSocialButton();
        
    }

    /// <summary>
    /// Hides all three line and button pairs but leaves isOpened and the container untouched.
    /// </summary>
    public void DisableAllButtons()
    {

        lineFavs.SetActive(false);
        buttonFavs.SetActive(false);
    
        lineVisit.SetActive(false);
        buttonVisit.SetActive(false);
        
        lineBestOfDay.SetActive(false);
        buttonBestOfDay.SetActive(false);

    }
    
    // SEARCH PLAYER
    public void SearchPlayer()
    {
        Debug.Log("Buscar jugador id");
    }
    
    
}
