/*
 * Runs the bath mini-game from touch or mouse input every frame. Pressing the Showerhead starts
 * the water particles and a looping sound. Dragging it then follows the pointer horizontally,
 * stretches it, and on every other frame fades out the highest foam. Pressing a Sponge shows the
 * showerhead and drags the sponge; over FullBodyZone the sponge spawns bubbles and foam, loops a
 * cleaning sound and calls CleanABit. Foam patches live in the foams list, which
 * BathroomController also clears, and more than 50 unmarked entries start fading the oldest.
 * Releasing stops sounds, returns the sponge and drops the showerhead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using EazyTools.SoundManager;

public class ShowerController : MonoBehaviour
{
    public ParticleSystem emitter;
    public GameObject showerhead;

    /// <summary>
    /// initTouchPos is where the current press began, and the catch raycasts use it; currTouchPos
    /// is overwritten with the mouse position every frame.
    /// </summary>
    private Vector2 initTouchPos = Vector2.zero;
    private Vector2 endTouchPos = Vector2.zero;
    private Vector2 currTouchPos = Vector2.zero;

    /// <summary>
    /// The last spots where a bubble and a foam were spawned. A new bubble needs the pointer to be
    /// more than 20 canvas units from its spot, and a new foam more than 12.
    /// </summary>
    private Vector2 lastBubblePosition = Vector2.zero;
    private Vector2 lastFoamPosition = Vector2.zero;


    public List<Foam> foams = new List<Foam>();

    public GameObject foamContainer;
    private Canvas canvas;

    private bool isCatchingShowerhead = false;

    private bool isInitTouch = false;
    private bool isEndTouch = false;
    private bool isMovingTouch = false;
    private bool isCatchingSponge = false;

    private Image selectedSponge;

    /// <summary>
    /// Grows by one frame's deltaTime only on bubble-check frames that miss the body. Once it
    /// passes 0.2 s, the cleaning sound stops.
    /// </summary>
    private float timeElapsedOutOfBody;

    /// <summary>
    /// -1 means no cleaning loop is playing. Any other value is the id that SoundManager returned,
    /// which keeps the loop from starting twice.
    /// </summary>
    private int cleaningAudioId = -1;

    private void Start()
    {
        showerhead.gameObject.SetActive(false);
        canvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
    }

    void OnEnable()
    {
        // Hidden on each enable, so it stays hidden until ShowShowerhead runs, as it does when a
        // sponge is caught.
        this.HideShowerhead();
    }

    public void PlayEmitter()
    {
        emitter.Play();
    }

    public void StopEmitter()
    {
        emitter.Stop();
    }

    public void ShowShowerhead()
    {
        showerhead.gameObject.SetActive(true);
    }

    public void HideShowerhead()
    {
        showerhead.gameObject.SetActive(false);
    }

    private void DropShowerhead()
    {
        // Animates the showerhead to a 150 by 350 size and to world x 0, each over 0.7 s with an
        // overshoot ease.
        this.showerhead.GetComponent<RectTransform>().DOSizeDelta(new Vector2(150, 350), .7f).SetEase(Ease.OutBack);
        this.showerhead.GetComponent<RectTransform>().DOMoveX(0, .7f).SetEase(Ease.OutBack);
    }

    void Update()
    {
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            this.initTouchPos = Input.GetTouch(0).position;
            this.isInitTouch = true;
        }
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            this.currTouchPos = Input.GetTouch(0).position;
            this.isInitTouch = false;
            this.isMovingTouch = true;
        }
        // A finger held still clears isMovingTouch, which pauses dragging, foam removal and the
        // sponge effects until it moves again.
        if (this.isMovingTouch && Input.GetTouch(0).phase == TouchPhase.Stationary)
        {
            this.isMovingTouch = false;
        }
        // A mouse release without a touch ends at the mouse position.
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            this.endTouchPos = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            this.isEndTouch = true;
            this.isInitTouch = false;
        }
        // Overwrites any touch position set above, so all the drag logic uses Input.mousePosition.
        this.currTouchPos = Input.mousePosition;

        RaycastHit2D[] hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(this.initTouchPos), Vector2.zero);
        if (this.isInitTouch)
        {
            var hitTouch = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(this.initTouchPos), Vector2.zero);
            foreach (var rayHit in hitTouch)
            {
                // Several colliders can lie under the point. Catching the Showerhead does not
                // return, so a Sponge later in the same list can also be caught in that pass.
                if (rayHit.collider.name == "Showerhead")
                {
                    this.isCatchingShowerhead = true;
                    // Caught once per touch, so a finger held still starts one showerhead loop.
                    this.isInitTouch = false;

                    this.PlayEmitter();
                    SoundManager.I.PlaySound(AudioController.I.sfxPetShowerhead, 1f, 1f, true, 0d);
                }
                if (rayHit.collider.name == "Sponge")
                {
                    this.isCatchingSponge = true;

                    this.selectedSponge = rayHit.collider.gameObject.GetComponent<Image>();
                    this.ShowShowerhead();
                    // Returning skips the release handling and all drag code for this frame.
                    return;
                }
            }
        }
        // Release clears every touch flag and calls StopAllSounds, which covers more than the
        // shower and cleaning loops. It also sends a held sponge back to local (0, 35).
        if (this.isEndTouch)
        {
            this.isInitTouch = false;
            this.isEndTouch = false;
            this.isMovingTouch = false;
            this.isCatchingShowerhead = false;
            SoundManager.StopAllSounds(0.2f);
            this.cleaningAudioId = -1;
            timeElapsedOutOfBody = 0f;

            if (this.isCatchingSponge)
            {
                this.selectedSponge.GetComponent<RectTransform>().DOLocalMove(new Vector2(0, 35), .3f).SetEase(Ease.OutSine);
            }
            this.isCatchingSponge = false;
            this.DropShowerhead();
            this.StopEmitter();
        }

        hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(this.currTouchPos), Vector2.zero);

        bool playedSound = false;
        if (this.isCatchingShowerhead && this.isMovingTouch)
        {
            Vector2 convertedPos;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.canvas.transform as RectTransform, this.currTouchPos, this.canvas.worldCamera, out convertedPos);

            this.showerhead.transform.position = new Vector2(canvas.transform.TransformPoint(convertedPos).x, this.showerhead.transform.position.y);
            // Height grows as the pointer moves down from the press point: (350 + initY − currY) ×
            // 0.8, clamped to 350–600. For a press at y 800 dragged to y 300, (350 + 500) × 0.8 =
            // 680, which clamps to 600.
            this.showerhead.GetComponent<RectTransform>().sizeDelta = new Vector2(this.showerhead.GetComponent<RectTransform>().sizeDelta.x, Mathf.Clamp((350 + this.initTouchPos.y - this.currTouchPos.y) * 0.8f, 350, 600));

            if (Time.frameCount % 2 == 0)
            {
                // Picks the unmarked foam with the greatest world y, using -9999 as the starting
                // bound.
                float topY = -9999f;
                Foam topFoam = null;
                foreach (var foam in foams)
                {
                    if (foam.transform.position.y > topY && !foam.markForDestroy)
                    {
                        topY = foam.transform.position.y;
                        topFoam = foam;
                    }
                }
                if (topFoam != null)
                {
                    // Marking stops the same foam being picked again, here or by the cap below, while
                    // its fade runs; it stays in the list until the fade completes.
                    topFoam.markForDestroy = true;
                    topFoam.transform.DOMoveY(topFoam.transform.position.y - 10, .3f);
                    topFoam.GetComponent<Image>().DOFade(0, UnityEngine.Random.Range(0.2f, 0.4f)).OnComplete(() =>
                    {
                        foams.Remove(topFoam);
                        Destroy(topFoam.gameObject);
                    });
                }
            }
        }
        if (this.isCatchingSponge && this.isMovingTouch)
        {
            Vector2 convertedPos;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.canvas.transform as RectTransform, this.currTouchPos, this.canvas.worldCamera, out convertedPos);


            this.selectedSponge.transform.position = canvas.transform.TransformPoint(convertedPos);

            // Bubbles are checked only after the sponge has moved more than 20 units and when the
            // frame count is divisible by 5 + (int)(Random.value × 2), which is usually 5 or 6.
            if (Vector2.Distance(convertedPos, lastBubblePosition) > 20 && Time.frameCount % (5 + (int)(UnityEngine.Random.value * 2)) == 0)
            {
                foreach (var rayHit in hit)
                {
                    // Each FullBodyZone hit spawns a bubble within 30 units of the sponge and
                    // marks the frame as being on the body.
                    if (rayHit.collider != null && rayHit.collider.name == "FullBodyZone"){
                        timeElapsedOutOfBody = 0f;
                        if (this.cleaningAudioId == -1) this.cleaningAudioId = SoundManager.I.PlaySound(AudioController.I.sfxPetClean, 1f, 1f, true, 0d);

                        lastBubblePosition = convertedPos;
                        Bubble.Load(convertedPos + UnityEngine.Random.insideUnitCircle * 30);
                        playedSound = true;
                    }
                }
                if (!playedSound)
                {
                    timeElapsedOutOfBody += Time.deltaTime;
                    if (timeElapsedOutOfBody > 0.2){
                        SoundManager.StopAllSounds(0.2f);
                        this.cleaningAudioId = -1;
                    }
                    
                }
            }

            // CleanABit runs on frames divisible by 10 while the pointer is over the body, once
            // for each FullBodyZone hit.
            foreach (var rayHit in hit)
            {
                if (rayHit.collider != null && rayHit.collider.name == "FullBodyZone")
                {
                    if (Time.frameCount % 10 == 0)
                        PlayerController.I.characterController.CleanABit();
                }
            }

            if (Vector2.Distance(convertedPos, lastFoamPosition) > 12 && Time.frameCount % 3 == 0)
            {
                foreach (var rayHit in hit)
                {
                    if (rayHit.collider != null && rayHit.collider.name == "FullBodyZone")
                    {
                        lastFoamPosition = convertedPos;
                        foams.Add(Foam.Load(convertedPos + UnityEngine.Random.insideUnitCircle * 60));
                    }
                }
            }

            // Caps live foam at 50. Because Add appends, the first unmarked entry is the oldest
            // one still live; it fades over 2 s and is then removed.
            if (foams.FindAll(x => !x.markForDestroy).Count > 50)
            {
                Foam oldestFoam = foams.FindAll(x => !x.markForDestroy).FirstOrDefault();
                if (oldestFoam != null)
                {
                    oldestFoam.GetComponent<Image>().DOFade(0, 2).OnComplete(() => DestroyFoam(oldestFoam));
                    oldestFoam.markForDestroy = true;
                }
            }
        }
    }

    /// <summary>
    /// The cap's fade callback calls this, and taking the foam out of the list together with the
    /// destroy keeps later scans from reaching it.
    /// </summary>
    private void DestroyFoam(Foam foam)
    {
        foams.Remove(foam);
        Destroy(foam.gameObject);
    }
}
