/*
 * Runs the startup scene: it either plays the intro with the nickname popup or goes straight to
 * loading, then brings the game in line with the server and loads MainScene asynchronously. Start
 * picks the branch from GC.I().introViewed, and an accepted nick leads into LoadGameStep.
 * LoadGameStep logs in when online; offline, it either continues from the local save or blocks
 * with a retry dialog. After login the server copy is either loaded or the local game is uploaded,
 * and both success handlers mark elements as exported, save, and start AsynchronousLoad. The
 * progress bar is set at fixed steps along this path, and any server failure ends in
 * OnServerError's retry dialog.
 */
using System;
using System.Collections;
using DG.Tweening;
using EazyTools.SoundManager;
using SimpleJSON;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class LoadingSceneController : MonoBehaviour
{
    public Image mimitosLogo2;
    public ProgressBar progressBar;
    public Text dotsText;
    public GameObject introCanvas;
    public GameObject loadingCanvas;
    public GameObject popupAdopt;
    public SkeletonAnimation popupAnimation;
    public SkeletonAnimation popupIntro;
    public InputField textInput;
    public Text errorLabel;
    public Button setNickButton;
    public Image blackFront;
    
    // Use this for initialization
    void Start()
    {
        // When forceLoadGame is "true" the local save is not loaded, and the game comes from the
        // server copy through the LoadGame branch in OnLoginOk.
        if (Singleton<SceneLoader>.I.GetParam("forceLoadGame") != "true")
            Singleton<GameController>.I.Load();
        SM.I();
        Singleton<AudioController>.I.Initialize();

        AnalyticsEvent.Custom("GameStart", new Dictionary<string, object>
        {
            { "playerId", Singleton<PlayerController>.I.id }
        });

        // A first run starts the tutorial from its initial step and waits on the intro, so
        // LoadGameStep is reached only through SetNickButtonPressed.
        if (GC.I().introViewed == false)
        {
            LoadIntroStep();
            GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_000_INITIAL;
            return;
        }
        else
        {
            LoadGameStep();
        }

    }

    private void LoadIntroStep()
    {
        introCanvas.SetActive(true);

        // The music starts after a 0.3 s delay while the Spine chain intro1 to intro4 plays on
        // track 0.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.3f);
        s.AppendCallback(() =>
        {
            SoundManager.PlayMusic(Singleton<AudioController>.I.introMusicBackground, false, true);
        });

        popupIntro.AnimationState.SetAnimation(0, "intro1", false);
        popupIntro.AnimationState.AddAnimation(0, "intro2", false);
        popupIntro.AnimationState.AddAnimation(0, "intro3", false);
        popupIntro.AnimationState.AddAnimation(0, "intro4", false);

        // The handler runs on every completed animation but acts only on intro4. After 0.5 s it
        // fades the adoption popup in and switches to the adopt music, and 1.4 s later it plays
        // popup once before looping popup_idle.
        popupIntro.state.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            if (trackEntry.Animation.name == "intro4")
            {
                Sequence as2 = DOTween.Sequence();
                as2.AppendInterval(0.5f);
                as2.AppendCallback(() =>
                {

                    popupAdopt.gameObject.SetActive(true);
                    popupAdopt.GetComponent<CanvasGroup>().DOFade(1.0f, 0.4f);
                    SoundManager.PlayMusic(Singleton<AudioController>.I.introMusicBackgroundAdopt, 1.0f, true, true, 0, 1.0f, 1.0f);
                });

                as2.AppendInterval(1.4f);
                as2.AppendCallback(() => {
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
        // Apostrophes are removed before validation, and an empty field counts as accepted. The
        // empty nick is replaced by the default one only when the fade ends, and disabling the
        // button keeps a second press from starting another fade and LoadGameStep.
        if (validateNick(textInput.text) || textInput.text == string.Empty)
        {
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
            setNickButton.interactable = false;
            // After the 2.4 s fade to black, the nick and introViewed are set and the loading
            // canvas is brought up behind the black image. The image then fades back out in 0.3 s.
            blackFront.GetComponent<Image>().DOFade(1.0f, 2.4f).OnComplete(() =>
            {
                Singleton<PlayerController>.I.Nick = textInput.text == string.Empty ? "Mimitos" : textInput.text;
                GC.I().introViewed = true;
                LoadGameStep();
                blackFront.GetComponent<Image>().DOFade(0, 0.3f);
            });

            // The intro music stops only for an accepted nickname; a rejected one stays on the intro.
            SoundManager.StopAll();
        }
        else
        {
            // Only the label's alpha is animated here: 0.2 s in, 3 s held, 0.2 s out. Its text is
            // whatever the label already holds.
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClickFail);
            Sequence s = DOTween.Sequence();
            s.Append(errorLabel.DOFade(1.0f, 0.2f));
            s.AppendInterval(3.0f);
            s.Append(errorLabel.DOFade(0, 0.2f));
        }

    }

    private bool validateNick(string nick)
    {
        string[] bannedStrings = new string[] { "--", ";--", ";", "/*", "*/" , "@@", "@" };

        // Both limits are inclusive, so 3 to 15 characters pass. For example, "ab" fails on length
        // and "cat;x" fails on the ";" substring.
        if (nick.Length < 3 || nick.Length > 15) return false;

        foreach (string s in bannedStrings)
        {
            if (nick.Contains(s)) return false;
        }

        return true;
    }

    private void LoadGameStep()
    {
        introCanvas.SetActive(false);
        loadingCanvas.SetActive(true);

        // The logo tweens start 0.15 s after the canvas switch: the logo rotates back to zero with
        // an elastic ease over 2.2 s and scales to 1 over 0.2 s.
        Sequence s = DOTween.Sequence();
        s.AppendInterval(0.15f);
        s.AppendCallback(() =>
        {
            mimitosLogo2.transform.DOLocalRotate(new Vector3(0, 0, 0), 2.2f).SetEase(Ease.OutElastic, 1.3f);
            mimitosLogo2.transform.DOScale(new Vector3(1, 1, 1), 0.2f);

        });

        dotsText.text = string.Empty;
        // The dots cycle every 0.3 s through ".", "..", "..." and empty, because a fourth dot
        // resets the text at once. SetLoops(-1) repeats the sequence until DOTween.Clear in
        // AsynchronousLoad kills it.
        Sequence s2 = DOTween.Sequence();
        s2.AppendCallback(() =>
        {
            dotsText.text += ".";
            if (dotsText.text == "....")
            {
                dotsText.text = string.Empty;
            }
        });
        s2.AppendInterval(0.3f).SetLoops(-1);


        // Background loading stays at low priority until AsynchronousLoad restores Normal when it
        // allows scene activation.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        progressBar.InstantProgressSet(5.0f);
        PushNotificationController.InitPushNotificationService();
        Singleton<EventController>.I.ResetSingleton();
        progressBar.InstantProgressSet(10.0f);

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        // Offline, the game can continue only from a local save. A first load, or a stored save
        // version that differs from GamePersistController.REALSaveGameVersion, blocks with a retry
        // dialog that has no close button; otherwise the bar jumps to 50, where AsynchronousLoad's
        // mapping starts.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (Singleton<GameController>.I.firstLoad == true || PlayerPrefs.GetInt("REALSaveGameVersion") != GamePersistController.REALSaveGameVersion)
            {
                ModalPanel notificationModal = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);
                ModalPanelDetails details = new ModalPanelDetails
                {
                    title = GameObjectTranslator.i18n("Popup.NotConnection.Title"),
                    question = GameObjectTranslator.i18n("Popup.NotConnection.Text"),
                    hideCloseButton = true
                };

                details.button1Details = new EventButtonDetails
                {
                    buttonTitle = GameObjectTranslator.i18n("Word.Retry"),
                    action = () =>
                    {
                        // Retry reloads this scene without parameters, so forceLoadGame is not
                        // carried over.
                        Singleton<SceneLoader>.I.Load("LoadingScene");
                    }
                };

                notificationModal.NewChoice(details);

            }
            else
            {
                progressBar.InstantProgressSet(50.0f);
                StartCoroutine(AsynchronousLoad("MainScene"));
            }
        }
        else
        {
            // The save version is stored only on this online path, and the offline check above
            // compares against it.
            PlayerPrefs.SetInt("REALSaveGameVersion", GamePersistController.REALSaveGameVersion);
            PlayerPrefs.Save();
            progressBar.InstantProgressSet(15.0f);
            Singleton<ServerController>.I.Login(OnLoginOk, OnServerError);
        }
    }

    /// <summary>
    /// Any failure of the login, or of the game load or upload after it, shows the maintenance
    /// dialog. Retry reloads this whole scene with the same forceLoadGame.
    /// </summary>
    private void OnServerError(string error)
    {
        // Logs the error with the current stack trace, then shows a dialog with no close button,
        // so Retry is the only way on.
        Debug.LogError("ERROR: " + error + "\n" + Environment.StackTrace);
        ModalPanel notificationModal = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);
        ModalPanelDetails details = new ModalPanelDetails
        {
            title = GameObjectTranslator.i18n("SERVERS ON MAINTENANCE"),
            question = GameObjectTranslator.i18n("PLEASE TRY TO CONNECT LATER."),
            hideCloseButton = true
        };

        details.button1Details = new EventButtonDetails
        {
            buttonTitle = GameObjectTranslator.i18n("Word.Retry"),
            action = () =>
            {
                // A restore that failed keeps its forceLoadGame, so the retry loads the server
                // copy again instead of uploading this device's game over it.
                Singleton<SceneLoader>.I.Load("LoadingScene", "forceLoadGame", Singleton<SceneLoader>.I.GetParam("forceLoadGame"));
            }
        };

        notificationModal.NewChoice(details);

    }

    // Asks for level async
    IEnumerator AsynchronousLoad(string scene)
    {
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // While activation is held, Unity stops progress at 0.9 until allowSceneActivation is set,
        // so the scene cannot switch before the check below.
        ao.allowSceneActivation = false;

        // Clear kills every tween, including the looping dots sequence and the logo tweens. Tweens
        // created after this point, such as the delayed call below, still run.
        DG.Tweening.DOTween.Clear();

        while (!ao.isDone)
        {
            // Maps load progress onto the bar above the 50 set before this coroutine. Example:
            // ao.progress 0.25 gives 50 + 0.5 * 50 = 75.
            progressBar.InstantProgressSet(50.0f + Mathf.Clamp01(ao.progress / 0.5f) * 50.0f);

            // Progress at 0.9 means loading has finished with activation held. The scene activates
            // 0.2 s later, and the loop ends once isDone turns true.
            if (ao.progress == 0.9f)
            {
                DOVirtual.DelayedCall(0.2f, () =>
                {
                    ao.allowSceneActivation = true;
                    Application.backgroundLoadingPriority = ThreadPriority.Normal;
                });
            }

            yield return null;
        }
    }

    private void OnLoginOk(string result)
    {

        progressBar.InstantProgressSet(30.0f);
        JSONNode resultObj = JSONNode.Parse(result);

        Singleton<GameController>.I.ManageSettings(resultObj["settings"]);
        Singleton<GameController>.I.serverTime = resultObj["serverTime"].AsInt;

        Singleton<GameController>.I.remoteLogLevel = (LOG_TYPE)resultObj["player"]["remoteLogLevel"].AsInt;

        Singleton<GameController>.I.idDailyEvent = resultObj["currentDailyEvent"]["id"].AsInt;

        // ParseExact throws when a date does not match yyyy-MM-dd HH:mm:ss, and that exception is
        // not caught here.
        DateTime initialPackDateFrom = DateTime.ParseExact((string)resultObj["player"]["initialPackDateFrom"], "yyyy-MM-dd HH:mm:ss", null);
        Singleton<GameController>.I.initialPackDateFrom = initialPackDateFrom;
        DateTime initialPackDateTo = DateTime.ParseExact((string)resultObj["player"]["initialPackDateTo"], "yyyy-MM-dd HH:mm:ss", null);
        Singleton<GameController>.I.initialPackDateTo = initialPackDateTo;


        // Both banner URLs are cleared first, so a reply with no active news leaves none. Only the
        // current language's field is filled, empty URLs are skipped, and a later active entry
        // overwrites an earlier one.
        GC.I().imageBannerNewsURLes = null;
        GC.I().imageBannerNewsURLen = null;
        JSONNode updateNews = resultObj["updateNews"];
        if (updateNews != null)
        {
            foreach (JSONNode updateNewsObject in updateNews.AsArray)
            {
                if (updateNewsObject["active"].AsBool)
                {
                    if (Singleton<LocalizationController>.I.GetCurrentLang() == LocalizationController.LANGUAGE.ES)
                    {
                        if (updateNewsObject["imageUrlES"] != "")
                        {
                            Debug.Log(updateNewsObject["imageUrlES"]);
                            GC.I().imageBannerNewsURLes = Singleton<ServerController>.I.GetServerURL() + (string)updateNewsObject["imageUrlES"];
                            Debug.Log("image new Products URL = " + GC.I().imageBannerNewsURLes);
                        }
                    }
                    else
                    {
                        if (updateNewsObject["imageUrlEN"] != "")
                        {
                            Debug.Log(updateNewsObject["imageUrlEN"]);
                            GC.I().imageBannerNewsURLen = Singleton<ServerController>.I.GetServerURL() + (string)updateNewsObject["imageUrlEN"];
                            Debug.Log("image new Products URL = " + GC.I().imageBannerNewsURLen);
                        }
                    }
                }
            }
        }

        // When lastConnection is empty, saveDate keeps its previous value.
        if (resultObj["player"]["lastConnection"] != "")
        {
            Singleton<GameController>.I.saveDate = DateTime.ParseExact((string)resultObj["player"]["lastConnection"], "yyyy-MM-dd HH:mm:ss", null);
        }

        GamePersistController.LoadGameConfigFromServer(resultObj);

        Singleton<DailyMissionController>.I.ManageDailyMission();

        Singleton<PlayerController>.I.id = resultObj["player"]["id"].AsInt;

        // Default products are bought only on the first load, after the player id has been set.
        if (Singleton<GameController>.I.firstLoad)
        {
            Singleton<PlayerController>.I.BuyDefaultProducts();
        }


        progressBar.InstantProgressSet(35.0f);
        // The server flag or the forceLoadGame scene parameter makes the server copy replace the
        // local game. Otherwise the local game is uploaded. Either path ends in the main scene
        // load. On error the maintenance dialog of a failed login is shown.
        if (resultObj["player"]["forceSyncronizeGame"].AsInt == 1 || Singleton<SceneLoader>.I.GetParam("forceLoadGame") == "true")
        {
            Singleton<ServerController>.I.LoadGame(OnLoadGameOk, OnServerError);
        }
        else
        {
            Singleton<ServerController>.I.SaveGameOnCloud(OnSaveGameOk, OnServerError);
        }

        Singleton<CrossPromotionController>.I.DownloadPromotionsFromServer();

        OneSignal.RegisterForPushNotifications();
        // IdsAvailable stores the push user id and token on PlayerController when OneSignal
        // reports them.
        OneSignal.IdsAvailable(IdsAvailable);


        GC.I().Save();
    }

    void IdsAvailable(string userID, string pushToken)
    {
        Singleton<PlayerController>.I.pushToken = pushToken;
        Singleton<PlayerController>.I.pushUserId = userID;

    }

    private void OnLoadGameOk(string result)
    {
        // Elements are marked as exported before the server status is applied and saved locally.
        Singleton<GameController>.I.MarkAllElementsAsExported();

        progressBar.InstantProgressSet(45.0f);
        JSONNode resultObj = JSONNode.Parse(result);

        GamePersistController.LoadGameStatusFromServer(resultObj);

        Singleton<GameController>.I.Save();

        progressBar.InstantProgressSet(50.0f);
        StartCoroutine(AsynchronousLoad("MainScene"));
    }


    private void OnSaveGameOk(string result)
    {
        progressBar.InstantProgressSet(45.0f);
        // After a successful upload the local elements are marked as exported and saved, then the
        // main scene loads from 50 as on the load path.
        Singleton<GameController>.I.MarkAllElementsAsExported();

        Singleton<GameController>.I.Save();

        progressBar.InstantProgressSet(50.0f);
        StartCoroutine(AsynchronousLoad("MainScene"));
    }
}
