using DG.Tweening;
using EazyTools.SoundManager;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the runner: speed ramp in Update, movement and taps in FixedUpdate, crashes and pickups
/// in the collision callbacks, and animation and collider swaps in SwitchPlayerCharacterState.
/// </summary>
public class PlayerCharacterController : MonoBehaviour
{

    //State Machine To Control Player Character Animations And Behaviors
    public enum PlayerCharacterState
    {
        /// <summary>
        /// A crash sets isNothing, not isDead. That stops movement and taps until
        /// InitPlayerCharacter sets isRunning again. isDead only calls QuitMiniGame.
        /// </summary>
        isRunning,
        isJumping,
        isDoubleJumping,
        isFlying,
        isDead,
        isNothing
    }

    //Player Character Rigibody
    private Rigidbody2D playerCharacterRB;

    // Run MiniGame Manager
    private RunMiniGameManager runMiniGameManager;

    // RunBoardGameController 
    private RunBoardGameController runBoardGameController;

    //Parallax Backgrounds
    private ParallaxBackgrounds _parallaxBackgrounds;

    //Player Character States
    public PlayerCharacterState playerCharacterState;

    //Player Character BoxColliders
    BoxCollider2D[] playerCharacterColls;

    //Run Character - Start Position
    [SerializeField]
    private GameObject respawnPlayerCharacterPoint;

    //Run Cahracter Flying Point
    [SerializeField]
    private GameObject flyingYAxisPoint;
    /// <summary>
    /// Set when a rocket is picked up. FixedUpdate moves the character toward this point until it
    /// reaches the point's x.
    /// </summary>
    Transform auxTransformFlyingPoint;


    /// <summary>
    /// Set from the event system on each tap. It is true when the tap lands on a UI element, so the
    /// tap doesn't also jump.
    /// </summary>
    private bool uiIsTouched;

    //Movement Speed
    [SerializeField]
    public float m_MaxSpeed = 7.0f;
    Vector3 axis;
    Vector3 pos;
    /// <summary>
    /// m_MaxSpeed drops back to this after a crash. The speed reached before the crash is kept in
    /// m_MaxSpeedbeforeDie.
    /// </summary>
    private float initialSpeed = 7.0f;
    [SerializeField]
    private float m_LimitMaxSpeed = 25.0f;
    [SerializeField]
    private float acceleration = 0.1f;
    [SerializeField]
    private float accelerationAfterDead = 0.5f;

    // Jump Variables
    [SerializeField]
    private float m_JumpForce = 1500.0f;
    [SerializeField]
    private float m_gravityForce = 9.5f;
    [SerializeField]
    private float m_initialGravityForce = 2.0f;

    //Running To Flying 
    public bool startFlying = false;
    [SerializeField]
    private float timeFlyinginSecs = 4f;
    public float distanceToFly;
    IEnumerator coroutineEndFlying;

    //Flying Movement Frequency And Magnitude
    [SerializeField]
    private float frequency = 0.5f;
    [SerializeField]
    private float magnitude = 0.5f;
    [SerializeField]
    private float wavelength = 0.5F;
    [SerializeField]
    private float speed = 40f;
    float starterplayerCharacterXAxisPoint;
    private int rocketSFXId = -1;

    //Check Points
    [SerializeField]
    private int pointsToRiseTheDifficulty = 25;
    public Text distanceTraveledText;

    public bool godMode;

    SkeletonAnimation skeletonAnimation;

    public Audio jetpackSound;

    private bool touchScreen;


    // Use this for initialization
    void Awake()
    {
        //Get Skeleton
        skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();

        //Get Player Character's Rigibody
        playerCharacterRB = gameObject.GetComponent<Rigidbody2D>();

        //Get Player Character's Colliders
        playerCharacterColls = gameObject.GetComponentsInChildren<BoxCollider2D>();

        //Find Minigame Manager;
        runMiniGameManager = FindObjectOfType<RunMiniGameManager>().GetComponent<RunMiniGameManager>();

        //Found Run Board Game Controller & Get Component
        runBoardGameController = FindObjectOfType<RunBoardGameController>().GetComponent<RunBoardGameController>();

        //Found Parallax Backgrounds & Get Component
        _parallaxBackgrounds = FindObjectOfType<ParallaxBackgrounds>().GetComponent<ParallaxBackgrounds>();

        starterplayerCharacterXAxisPoint = gameObject.transform.position.x;

        //Set The Distance To Fly
        distanceToFly = flyingYAxisPoint.transform.position.x - this.gameObject.transform.position.x;

        // Zero gravity only takes effect where gravityScale is set to m_gravityForce, which is on
        // a jump or on touching a platform. Before that, m_initialGravityForce applies.
        if (godMode) m_gravityForce = 0;

    }

    //Init Player Character
    public void InitPlayerCharacter()
    {
        //Reset Player Character Velocity
        playerCharacterRB.velocity = Vector3.zero;
        //Set The Gravity Force When Jumping 
        playerCharacterRB.gravityScale = m_initialGravityForce;

        // Order matters: the running collider goes on before the body is simulated again, and then
        // the state sets the run animation.
        SetRunnigCollider();

        SetPlayerCharacterDynamic();

        // Change Player Character State To Running
        SwitchPlayerCharacterState(PlayerCharacterState.isRunning);
    }

    //Set The Flying Collider
    void SetFlyingCollider()
    {
        //Runnig Off
        playerCharacterColls[0].enabled = false;

        //Flying On
        playerCharacterColls[1].enabled = true;
    }

    //Set The Running Collider
    void SetRunnigCollider()
    {
        //Runnig On
        playerCharacterColls[0].enabled = true;

        //Flying Off
        playerCharacterColls[1].enabled = false;
    }

    //Move Player To Start Position
    public void MovePlayerCharacterToRespawnPoint()
    {

        // This is the x of the nearest platform at or behind the player. The character is dropped
        // 3 units left of it, at the respawn point's height.
        float nearestPlatformPosition = runBoardGameController.GetClosetsPlatform();
        gameObject.transform.position = new Vector3(nearestPlatformPosition - 3f, respawnPlayerCharacterPoint.transform.position.y, gameObject.transform.position.z);

    }

    // Update is called once per frame
    void Update()
    {
        //Returns If Pause Update For Minigame
        if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Paused)
        {
            // While paused, no speed ramp runs and no tap is recorded.
            return;
        }

        if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing || runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Tutorial)
        {
            if (playerCharacterState != PlayerCharacterState.isNothing)
            {
                //Increment Speed To Platform
                if (!isContinue)
                {
                    
                    // ------------------------ allow play without acceleration at tutorial -------
                    if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Tutorial)
                    {
                        // In the tutorial the speed stays fixed and this returns before tap
                        // detection. The first tap then goes through Tutorial() instead.
                        return;
                    }
                    // --------------------------------------------------------
                    Debug.Log("aqui linea 173");

                    // At 0.1 per second, going from 7 to the 25 cap takes 180 seconds of play.
                    m_MaxSpeed += acceleration * Time.deltaTime;
                    
                    if (m_MaxSpeed > m_LimitMaxSpeed)
                    {
                        m_MaxSpeed = m_LimitMaxSpeed;
                    }
                } else
                {
                    Debug.Log("aqui linea 183");

                    m_MaxSpeed += accelerationAfterDead * Time.deltaTime;

                    // Once the pre-crash speed is back, isContinue clears and the normal ramp
                    // resumes from there.
                    if (m_MaxSpeed >= m_MaxSpeedbeforeDie)
                    {
                        m_MaxSpeed = m_MaxSpeedbeforeDie;
                        isContinue = false;
                    }

                }

                // The tap is only recorded here and used in FixedUpdate. Button-down flags last
                // one frame and would be missed by physics steps.
                if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    touchScreen = true;
                }
            }
        }
    }

    /// <summary>
    /// Entry point for the tutorial pad. The tap also starts the game and makes the first jump.
    /// </summary>
    public void Tutorial()
    {
        if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Tutorial)
        { 
            touchScreen = true;
            runMiniGameManager.InitMiniGame();
            Destroy(GameObject.Find("TutorialPad"));
        }
    }

    private void FixedUpdate()
    {
        if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing && playerCharacterState != PlayerCharacterState.isNothing)
        {
            //Flying Animation
            if (playerCharacterState == PlayerCharacterState.isFlying && runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
            {
                if (startFlying)
                {
                    // Per-step travel toward the flying point. At speed 40 with a 0.02 s step,
                    // that is 0.8 units.
                    float step = speed * Time.deltaTime; // calculate distance to move

                    Debug.Log("transform.position: " + transform.position);
                    Debug.Log("auxTransformFlyingPoint.transform.position: " + auxTransformFlyingPoint.transform.position);

                    transform.position = Vector3.MoveTowards(transform.position, auxTransformFlyingPoint.transform.position, step);

                    // Reaching the point's x ends the approach. The body is simulated again but
                    // stays kinematic, so gravity doesn't pull it down while flying.
                    if (transform.position.x >= auxTransformFlyingPoint.transform.position.x)
                    {
                        playerCharacterRB.simulated = true;
                        startFlying = false;
                    }

                    // Started on the approach's first step, and again only once it has ended.
                    if (jetpackSound == null || jetpackSound.audioSource == null)
                        jetpackSound = SoundManager.GetSoundAudio(Singleton<SoundManager>.I.PlaySound(AudioController.I.sfxMinigameCarEngine, 0.6f, 0.2f, false, 0));
                }
                else
                {
                    pos = transform.position;
                    // x advances by m_MaxSpeed/20 per physics step. At 7 and 50 steps per second,
                    // that is 17.5 units per second.
                    transform.position = pos + axis * Mathf.Sin(Time.time * frequency) * magnitude + transform.right * (m_MaxSpeed / 20f); ;
                    // y is rewritten each step to bob around the flying point. With frequency 0.5
                    // the period is 2 seconds, and the amplitude is wavelength.
                    transform.position = new Vector3(transform.position.x, flyingYAxisPoint.transform.position.y + Mathf.Sin(2 * Mathf.PI * Time.time * frequency) * wavelength, 0);
                }
            }
            else //Running Animation
            {
                //Rigidbody Movement
                playerCharacterRB.velocity = new Vector2(m_MaxSpeed, playerCharacterRB.velocity.y);

                // Running again means the jetpack loop must stop. This check repeats on every
                // running step.
                if (jetpackSound != null)
                    jetpackSound.Stop();
            }

            if (touchScreen)
            {
                // The flag is consumed before any early return, so one tap yields at most one
                // jump.
                touchScreen = false;
                // Without a touch (a mouse click or the tutorial pad) the mouse pointer, id -1, is asked.
                uiIsTouched = EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1);
                //Player Character Jump. Execute Algorithm When Touch Screen
                if (uiIsTouched) // mobile UI buttons
                {
                    Debug.Log("Clicked on the UI");

                    return;
                }
                // No Jumping In Flying State
                if (playerCharacterState == PlayerCharacterState.isFlying)
                {
                    Debug.Log("Trying to jump while flying");
                    return;
                }

                //Player Character Jump On Ground
                if (playerCharacterState == PlayerCharacterState.isRunning)
                {
                    //Set The Gravity Force When Jumping 
                    playerCharacterRB.gravityScale = m_gravityForce;
                    //Reset Rigidbody Velocity & Apply Jump Force To The Player
                    playerCharacterRB.velocity = new Vector2(playerCharacterRB.velocity.x, 0);
                    // Vertical velocity is zeroed first, so every jump rises the same amount
                    // whether the character was falling or not.
                    playerCharacterRB.AddForce(new Vector2(0, m_JumpForce));

                    // Change Player Character State To Jumping
                    SwitchPlayerCharacterState(PlayerCharacterState.isJumping);

                    Singleton<SoundManager>.I.PlaySound(AudioController.I.sfxMinigameRunBoing, 0.8f, 0.95f, false, 0);
                }
                else if (playerCharacterState == PlayerCharacterState.isJumping)  //Player Character Jump On Air
                {
                    //Reset Rigidbody Velocity & Apply Jump Force To The Player
                    playerCharacterRB.velocity = new Vector2(playerCharacterRB.velocity.x, 0);
                    playerCharacterRB.AddForce(new Vector2(0, m_JumpForce));

                    // Change Player Character State To Jumping
                    SwitchPlayerCharacterState(PlayerCharacterState.isDoubleJumping);

                    Singleton<SoundManager>.I.PlaySound(AudioController.I.sfxMinigameRunBoing, 0.6f, 1f, false, 0);

                }
            }
        }
    }

    // When player character collides with something
    bool isContinue;
    /// <summary>
    /// Saved speed for the continue ramp in Update.
    /// </summary>
    float m_MaxSpeedbeforeDie;
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
        {
            //Collides With Board
            if (coll.gameObject.tag == "minigame.run.platform")
            {
                Debug.Log("OnCollisionEnter2D TAGS.Minigames.platform");
                //Set The Gravity Force When The Player Falls
                playerCharacterRB.gravityScale = m_gravityForce;

                if (!godMode)
                {
                    // Hitting a platform's side kills horizontal speed. A near-zero x velocity on
                    // contact counts as a crash, while landing on top keeps the set run speed.
                    if (playerCharacterRB.velocity.x < 1f)
                    {
                        Debug.Log("Mortal Collision");

                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "hit";
                        // Change Player Character State To Dead
                        SwitchPlayerCharacterState(PlayerCharacterState.isNothing);
                        //Restart Rigidbody Velocity
                        playerCharacterRB.velocity = Vector3.zero;
                        //pause to continue
                        isContinue = true;
                        //Save max speed to return after continue
                        m_MaxSpeedbeforeDie = m_MaxSpeed;
                        //Restart MaxSpeed
                        m_MaxSpeed = initialSpeed;

                        // End Minigame
                        runMiniGameManager.EndMiniGame(MiniGameManager.GAMEOVER_REASON.FAIL);
                        // Returning skips the landing switch, which would otherwise put the state
                        // back to isRunning.
                        return;
                    }
                }

                // Any contact that isn't a crash counts as a landing and re-arms the single and
                // double jump.
                if (playerCharacterState != PlayerCharacterState.isRunning)
                {
                    Debug.Log("Landing Collision");
                    SwitchPlayerCharacterState(PlayerCharacterState.isRunning);
                }

            }
        }
    }

    public static bool ApproximatelyFunction(float a, float b)
    {
        // Relative tolerance of 1e-6 of the larger magnitude, with a tiny absolute floor so two
        // values near zero still compare equal.
        return Mathf.Abs(b - a) < Mathf.Max(1E-06f * Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)), 5.684342e-14f);
    }

    bool MyApproximation(float a, float b, float tolerance)
    {
        return (Mathf.Abs(a - b) < tolerance);
    }


    //When Playe Character Collides With Body Trigger
    void OnTriggerEnter2D(Collider2D coll)
    {
        //Check If During Minigame Only

        if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
        {

            if (coll.gameObject.tag == "minigame.run.parallax" && playerCharacterState != PlayerCharacterState.isDead && playerCharacterState != PlayerCharacterState.isNothing)
            {
                // Only the trigger under the second background rotates the backgrounds, so each
                // segment rotates once.
                if (coll.gameObject.transform.parent.gameObject == _parallaxBackgrounds.backgrounds[1].gameObject)
                {
                    _parallaxBackgrounds.ChangeBackgrounds();
                }


            }

            //Mortal Collision With Enemy Or Crush Screen
            if (coll.gameObject.tag == "MainCamera")
            {
                //Stop If Playing Flying State
                if (playerCharacterState == PlayerCharacterState.isFlying)
                    return;

                //If Debug GodMode; Gravity=0 or
                if (godMode)
                {
                    // In god mode the character is placed back on the nearest platform instead of
                    // ending the run.
                    MovePlayerCharacterToRespawnPoint();
                    return;
                }

                skeletonAnimation.loop = false;
                skeletonAnimation.AnimationName = "hit";
                // Change Player Character State To Dead
                SwitchPlayerCharacterState(PlayerCharacterState.isNothing);
                //Restart Rigidbody Velocity
                playerCharacterRB.velocity = Vector3.zero;
                //pause to continue
                isContinue = true;
                //Save max speed to return after continue
                m_MaxSpeedbeforeDie = m_MaxSpeed;
                //Restart MaxSpeed
                m_MaxSpeed = initialSpeed;

                // End Minigame
                runMiniGameManager.EndMiniGame(MiniGameManager.GAMEOVER_REASON.FAIL);
                return;
            }

            //When Collides With Coin
            if (coll.gameObject.tag == "minigame.run.coin")
            {
                //Increment Score
                runMiniGameManager.minigameStatus.AddToCurrentScore(runMiniGameManager.pointValue);

                //Check How Many Points Has
                CheckPoints();

                // The coin fades and shrinks to zero scale before it is despawned.
                // GenerateCoinOverLastPlatform restores scale and alpha when the pooled coin is
                // reused.
                Sequence coinSequence = DOTween.Sequence();

                //If flying, get some magnet coin effect
                if (playerCharacterState == PlayerCharacterState.isFlying)
                {
                    // While flying, the coin first slides to 2.5 units ahead of the character.
                    coinSequence.Append(coll.gameObject.transform.DOMove(new Vector3(this.gameObject.transform.position.x + 2.5f, this.gameObject.transform.position.y, this.gameObject.transform.position.z), .15f));
                }
                coinSequence.Append(coll.gameObject.GetComponent<SpriteRenderer>().DOFade(0, .25f));
                coinSequence.Join(coll.gameObject.transform.DOScale(Vector3.zero, .25f).OnComplete(delegate
                {
                    SimplePool.Despawn(coll.gameObject);
                }));
                DOTween.Play(coinSequence);

                // play sound of star hit
                Singleton<SoundManager>.I.PlaySound(AudioController.I.sfxMinigameStarCollect, 0.8f, 0.95f, false, 0);
            }

            // When Player Collides With Rocket
            if (coll.gameObject.tag == "minigame.run.rocket")
            {
                // A rocket taken while already flying skips the approach. The state switch below
                // still restarts the flight timer.
                if (playerCharacterState != PlayerCharacterState.isFlying)
                {
                    //Player Character Is Running To Flying Mode
                    startFlying = true;
                    auxTransformFlyingPoint = flyingYAxisPoint.transform;
                    playerCharacterRB.simulated = false;
                }


                // Stops the previous pickup sound so they don't stack.
                if (rocketSFXId != -1)
                {
                    SoundManager.StopSound(rocketSFXId);
                }
                rocketSFXId = Singleton<SoundManager>.I.PlaySound(AudioController.I.sfxMinigameRunGetRocket, 1f, 1f, false, 0);

                SwitchPlayerCharacterState(PlayerCharacterState.isFlying);

                playerCharacterRB.velocity = Vector3.zero;
                // Kinematic with zero velocity, so physics doesn't move the character; FixedUpdate
                // sets its position.
                playerCharacterRB.bodyType = RigidbodyType2D.Kinematic;



                SimplePool.Despawn(coll.gameObject);
            }

        }

    }

    void CheckPoints()
    {
        // Difficulty rises only when the score is exactly a multiple of the step, up to four
        // times: 25, 50, 75 and 100 with the default step.
        if (runMiniGameManager.minigameStatus.GetCurrentScore() % pointsToRiseTheDifficulty == 0 && runMiniGameManager.minigameStatus.GetCurrentScore() <= pointsToRiseTheDifficulty * 4)
        {
            runBoardGameController.RemovePlatformFromArray();
            runBoardGameController.SetMoreHoleBetweenPlatforms();
            runBoardGameController.SetMoreHeightBetweenPlatforms();
            runBoardGameController.IncrementChanceOfHole();
        }
    }

    // Handle Flying Timer
    IEnumerator FlyingTimer()
    {
        // Flight lasts this long from the most recent pickup.
        yield return new WaitForSeconds(timeFlyinginSecs);

        // The body goes dynamic again before the running state, so gravity brings the character
        // down to the platforms.
        SetPlayerCharacterDynamic();

        SoundManager.StopSound(rocketSFXId);
        rocketSFXId = -1;

        SwitchPlayerCharacterState(PlayerCharacterState.isRunning);
    }

    // Set The Player's Rigibody To Dynamic
    public void SetPlayerCharacterDynamic()
    {
        playerCharacterRB.bodyType = RigidbodyType2D.Dynamic;
        playerCharacterRB.simulated = true;
    }

    // Set The Player's Rigibody To Kinematic
    public void SetPlayerCharacterKinematic()
    {
        playerCharacterRB.bodyType = RigidbodyType2D.Kinematic;
        playerCharacterRB.simulated = false;
    }

    //Change State Machine
    public void SwitchPlayerCharacterState(PlayerCharacterState newState)
    {
        playerCharacterState = newState;
        switch (playerCharacterState)
        {
            case PlayerCharacterState.isRunning:
                skeletonAnimation.loop = true;
                skeletonAnimation.AnimationName = "run";
                Debug.Log("Change Player Character State: isRunning");
                SetRunnigCollider();
                break;
            case PlayerCharacterState.isJumping:
                Debug.Log("Change Player Character State: isJumping");
                skeletonAnimation.loop = false;
                skeletonAnimation.AnimationName = "jump";
                break;
            case PlayerCharacterState.isDoubleJumping:
                Debug.Log("Change Player Character State: isDoubleJumping");
                skeletonAnimation.loop = false;
                skeletonAnimation.AnimationName = "jump";
                break;
            case PlayerCharacterState.isDead:
                Debug.Log("Change Player Character State: isDead");

                runMiniGameManager.QuitMiniGame();

                break;
            case PlayerCharacterState.isFlying:
                Debug.Log("Change Player Character State: isFlying");
                skeletonAnimation.loop = true;
                skeletonAnimation.AnimationName = "fly";
                SetFlyingCollider();

                // Each pickup cancels the pending timer, so flight time restarts instead of the
                // earlier timer ending the new flight.
                if (coroutineEndFlying != null)
                {
                    StopCoroutine(coroutineEndFlying);
                }

                coroutineEndFlying = FlyingTimer();
                StartCoroutine(coroutineEndFlying);

                break;
            case PlayerCharacterState.isNothing:
                Debug.Log("Change Player Character State: isNothing");
                break;
            default:
                skeletonAnimation.loop = true;
                skeletonAnimation.AnimationName = "run";
                Debug.Log("Change Player Character State: isRunning");
                SetRunnigCollider();
                break;
        }
    }

}
