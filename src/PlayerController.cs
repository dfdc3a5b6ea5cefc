/*
 * Runs the player of a three-lane runner. Each physics step, FixedUpdate moves the character
 * forward, adds that distance to the static DISTANCE_RUN score and raises speed at growing
 * distance thresholds. It also lerps the character between lanes and runs one vertical mode at a
 * time: fly-rise, jump-up, jump-down, fall, roll-drop, or snapping to the ground by a downward
 * raycast on the Walkable layer. Swipes arrive through SwipeController's delegate into
 * SwipeManager, while the public Event* methods set playerState and the movement mode. Collected
 * battery parts fill up to batteryPartCap and then start a preselected random ability, whose
 * distance budget is drained each step. Death leads to a tutorial respawn, a revive offer or the
 * result screen.
 */
using EZCameraShake;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Start reads the Animator, Rigidbody and Collider from this GameObject. The serialized references
/// (drones, materials, particles, renderer, arrow) are used without null checks, so each must be
/// assigned.
/// </summary>
public class PlayerController : MonoBehaviour
{
    //random functions
    public static bool CAN_HIT_SIDE_WALL = true;

    //movement
    public Transform raycastingPosition;
    /// <summary>
    /// Lane x coordinates: CURRENT_LINE -1, 0 and 1 map to left, middle and right. Lane changes
    /// lerp transform.position.x toward one of these.
    /// </summary>
    private float _fPositionofMiddle = 0.0f;
    private float _fPositionofLeft = -3f;
    private float _fPositionofRight = 3f;
    /// <summary>
    /// _bLeftSwipe and _bRightSwipe mean a lateral lerp toward _fNextPositionOnLine is running.
    /// _bSwipeUp means a jump or fall is in progress and blocks new jumps. _bMoveBack marks a
    /// bounce back after a side-wall hit, which suppresses further wall checks.
    /// </summary>
    private bool _bLeftSwipe, _bRightSwipe, _bSwipeUp, _bSwipeDown, _bMoveBack;
    /// <summary>
    /// Target x of the current or last lane change. The revive and surf-hit paths snap the player
    /// onto it.
    /// </summary>
    private float _fNextPositionOnLine;
    /// <summary>
    /// Forward distance per FixedUpdate call, applied without any deltaTime factor. It is also the
    /// distance added to DISTANCE_RUN and drained from ability budgets each step.
    /// </summary>
    public float speedOfPlayer;
    /// <summary>
    /// Multiplied by Time.fixedDeltaTime in SwipeManager to give the per-step increase of the
    /// lane-change lerp phase.
    /// </summary>
    public float speedOfChangingLine;
    /// <summary>
    /// Starting upward speed per step for jumps and fly-rises. gravityModifier is subtracted from
    /// it each rising step and added each descending step. For example, with 0.3 and 0.02 a jump
    /// rises for 15 steps.
    /// </summary>
    public float heightOfJump;
    public float gravityModifier;
    /// <summary>
    /// Vertical mode flags. FixedUpdate checks them in this priority: _bStartFlying, _bMovingUp,
    /// _bMovingDown, _bFallingDown, _bFallDownToRoll. If none is set, it snaps to the ground.
    /// </summary>
    private bool _bMovingUp, _bMovingDown, _bFallingDown, _bTriggerRunAfterJump, _bFallDownToRoll, _bStartFlying, _bStartSurfing;
    /// <summary>
    /// Written by the ground snap with the height the player was placed at.
    /// </summary>
    private float _fHeightOfGround = -7.4f;
    public bool playerRunning;
    public DroneMoving droneMoving;
    public PlayerAbility playerAbility;
    public PlayerState playerState;
    public PlayerMovement playerMovement;
    /// <summary>
    /// Multiplies both forward movement and the distance counted while the movement mode is FLYING.
    /// </summary>
    public float speedOfFlyKoeficient;
    /// <summary>
    /// True when a jump began at y &gt;= -4. A descending jump that started this high skips the
    /// frontal wall-hit check.
    /// </summary>
    private bool _bIsUpWhenJumpStarted;
    /// <summary>
    /// While true, Update calls StartJumping as soon as no fall, roll-drop, descent or lane change
    /// is running, then clears itself.
    /// </summary>
    private bool _bJumpInstantlyAfterFall;

    //static variables
    public static int CURRENT_LINE;
    /// <summary>
    /// True from StartJumping until a landing, the end of the descent count, or a fall. Static so
    /// other classes can read it.
    /// </summary>
    public static bool IS_JUMPING;
    public static bool MAGNET_ON;
    public static bool MULTIPLIER_ON;
    public static bool FLY_ON;
    public static bool DESTROY_ON;
    public static bool SURF_ON;
    /// <summary>
    /// ABILITY_READY becomes true when the battery count reaches batteryPartCap. ABILITY_ON is true
    /// while the activated ability lasts. Every ability end clears both and resets the battery
    /// count.
    /// </summary>
    public static bool ABILITY_READY;
    public static bool ABILITY_ON;
    /// <summary>
    /// Set outside this class. If it is true when a jump starts, _bJumpInNabeh stays set for that
    /// jump, and the frontal wall check is skipped during the descent.
    /// </summary>
    public static bool IS_IN_NABEH;

    /// <summary>
    /// Vertical speed per step, shared by all vertical modes. It shrinks while rising, grows while
    /// jumping down, and stays constant during falls and roll-drops.
    /// </summary>
    private float _fCurrentJumpingSpeed;
    public Animator PlayerAnimator
    {
        get { return _animator; }
    }
    public float NextPositionOnLine
    {
        get { return _fNextPositionOnLine; }
    }
    public static float DistanceRun
    {
        get { return DISTANCE_RUN; }
    }
    public bool IsUpWhenJumpStarted
    {
        get { return _bIsUpWhenJumpStarted; }
    }
    public bool IsMovingOrFallingDown
    {
        get { return _bMovingDown || _bFallingDown; }
    }
    /// <summary>
    /// True when the character is above y -4.3. The run height set by resets is -7.45.
    /// </summary>
    public bool IsInAir
    {
        get
        {
            print("aktual y " + transform.position.y);
            if (transform.position.y > -4.3f)
            {
                return true;
            }
            return false;
        }
    }

    //animation
    private Animator _animator;
    /// <summary>
    /// Counts the rising steps, including apex hover steps, and counts down during the descent.
    /// Reaching zero ends the jump, so the descent lasts as many steps as the rise unless a landing
    /// is detected first.
    /// </summary>
    private int _iNumberOfAscendingFrames;

    //game variables
    private float _fCounter;
    /// <summary>
    /// Speed-up schedule used in FixedUpdate. When DISTANCE_RUN passes nextSpeedUpDistance, the
    /// next threshold moves further out and the gap itself grows by 150.
    /// </summary>
    [Header("Distance koeficients")]
    public float nextSpeedUpDistance;
    public float speedIncreaseKoeficient;
    public float distanceWithMagnet;
    public float distanceWithSurf;
    /// <summary>
    /// Lane-change lerp state. step is fixed at swipe time, and phase accumulates step each
    /// FixedUpdate and is used as the Lerp fraction.
    /// </summary>
    private float step;
    private float phase;
    private Rigidbody _playerRigidbody;
    private Collider _playerCollider;
    [SerializeField]
    private int batteryPartCap;
    /// <summary>
    /// Total forward distance of the current run. Shown as the score and used for speed-ups.
    /// ResetVariables and Start set it to zero.
    /// </summary>
    public static float DISTANCE_RUN;

    private bool _bJumpInNabeh;


    //foggy 
    [SerializeField]
    private float maxDistanceForDestroy;
    [SerializeField]
    private float minDistanceForDestroy;



    //nezaradene
    private NextAbility _nextAbility;
    /// <summary>
    /// Start subtracts the player's z from the background's z to place the fog start.
    /// </summary>
    [Header("BackGround transform")]
    [SerializeField]
    private Transform bgPosition;

    //distance left for magnet
    private float _fDistanceLeftWithMaget;
    private float _fDistanceLeftWithMultiplier;
    private float _fDistanceLeftWithDestroy;
    /// <summary>
    /// Remaining surf distance. It is drained by speedOfPlayer per running step and extended by 50
    /// per extra battery.
    /// </summary>
    private float _fDistanceLeftWithSurf;

    [Header("Materials")]
    [SerializeField]
    private Material sceneMaterial;
    [SerializeField]
    private Material coinsMaterial;
    [SerializeField]
    private Material abilityMaterial;

    [Header("Particles")]
    public ParticleSystem coinsCollectingParticle;
    public ParticleSystem poofParticle;

    [Header("Hips position")]
    public Transform hipsTransform;

    /// <summary>
    /// Batteries collected toward the next ability. It only counts up while no ability is on and
    /// never goes past batteryPartCap.
    /// </summary>
    private int _iBatteryParts;

    [Header("Police drone")]
    public PoliceDroneMoving policeDrone;

    [Header("Shadow renderer")]
    public MeshRenderer shadowRenderer;

    /// <summary>
    /// Set by the first stumble. A second stumble while it is still set kills the player without
    /// the wall-hit animation.
    /// </summary>
    private bool _bIsSlowed;

    [Header("Tutorial")]
    public Vector3 positionForRespawnInTutorial;
    /// <summary>
    /// Kept so the same tutorial respawn can be stopped by ResetPlayerPosition and reused on a
    /// repeated death. It is cleared when the respawn finishes.
    /// </summary>
    IEnumerator respawnInTutorialCoroutine;
    public GameObject swipeArrow;
    /// <summary>
    /// Chooses the swipe-arrow trigger in SlowDownAnimator and the lane restored by
    /// RespawnInTutorial.
    /// </summary>
    public int tutorialStage;

    /// <summary>
    /// The running slow-motion coroutine, stopped by SpeedUpAnimator and by RespawnInTutorial.
    /// </summary>
    IEnumerator slowCoroutine;

    [Range(0.5f, 1f)]
    [SerializeField]
    private float slowDownKoeficient = 1f;

    /// <summary>
    /// Cleared by a revive and set back after 0.5 seconds by CanDieReset. PlayGame and the resets
    /// also set it.
    /// </summary>
    public bool canDie = true;

    /// <summary>
    /// Allows one revive offer per run. The first non-tutorial death clears it, even when the coins
    /// are too few, and PlayGame restores it.
    /// </summary>
    private bool _bCanBeRevived = true;
    /// <summary>
    /// Speed added at the next speed-up. It shrinks by 0.008 each time, and speed-ups stop once it
    /// is no longer positive.
    /// </summary>
    private float _fSpeedingKoeficient = 0.025f * 2;


    /// <summary>
    /// Components are fetched before ResetPlayerPosition, because that call writes to the Rigidbody
    /// and Collider.
    /// </summary>
    void Start()
    {
        _animator = GetComponent<Animator>();
        _animator.speed = 1;
        _playerRigidbody = GetComponent<Rigidbody>();
        _playerCollider = GetComponent<Collider>();
        // Pushes the ground-probe origin forward by 1.5 times the inspector speed, so every
        // downward raycast samples the track ahead of the character rather than under it.
        raycastingPosition.transform.Translate((Vector3.forward * 1.5f) * speedOfPlayer);

        // These subscriptions connect game restart, play and main menu to this player.
        GameController.RESTART_GAME_DELEGATE += ResetPlayerPosition;
        GameController.PLAY_GAME_DELEGATE += PlayGame;
        GameController.MAIN_MENU_DELEGATE += MainMenu;
        DISTANCE_RUN = 0;
        // Places the player, freezes its physics, picks the first ability and zeroes the run
        // variables.
        ResetPlayerPosition();

        // Sets the _isBending shader property on all three materials. FixedUpdate feeds them
        // _CharacterPosition.
        coinsMaterial.SetFloat("_isBending", 1);
        abilityMaterial.SetFloat("_isBending", 1);
        sceneMaterial.SetFloat("_isBending", 1);

        // Fog starts 75 units closer than the gap between the player and the background. For
        // example, a background 200 units ahead gives a fog start of 125.
        sceneMaterial.SetFloat("_FogStart", bgPosition.position.z - transform.position.z - 75);
    }

    /// <summary>
    /// Longest gap in seconds between two taps that still counts as a pair.
    /// </summary>
    float delay = 0.15f;  // Time in seconds.

    /// <summary>
    /// True after a first tap while waiting for a possible second one. Each swipe direction clears
    /// it.
    /// </summary>
    bool one_click = false;

    float timer_for_double_click;

    void Update()
    {
        // Tap tracking happens only while an ability is ready.
        if (ABILITY_READY)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!one_click) // first click no previous clicks
                {
                    one_click = true;
                    timer_for_double_click = Time.time;
                }
                else
                {
                    // not the first click
                    one_click = false; // false for next double click attempt
                }
            }
            // A first tap with no second tap within delay expires. With delay 0.15, a tap at time
            // 3.00 is dropped after 3.15.
            if (one_click && (Time.time - timer_for_double_click > delay))
            {
                one_click = false;
            }
        }


        //spawning after fall
        if (_bJumpInstantlyAfterFall)
        {
            // Waits until both vertical and lateral motion are finished, because StartJumping
            // refuses a jump while _bSwipeUp or a lane change is set.
            if (!_bFallingDown && !_bFallDownToRoll && !_bMovingDown && !_bLeftSwipe && !_bRightSwipe)
            {
                print("triggol som hen tu picovinu? " + _bFallingDown + "  " + _bFallDownToRoll + "  " + _bMovingDown);
                _bJumpInstantlyAfterFall = false;
                StartJumping();
            }
        }

        // Keeps the coin particle at the hips' height while leaving its x and z unchanged.
        coinsCollectingParticle.transform.position = new Vector3(coinsCollectingParticle.transform.position.x, hipsTransform.transform.position.y,
            coinsCollectingParticle.transform.position.z);
    }

    /// <summary>
    /// Runs forward motion and abilities first, then the lane lerp, then exactly one vertical mode
    /// chosen from the else-if chain. Positions change by whole steps per call, so distances scale
    /// with the physics rate.
    /// </summary>
    void FixedUpdate()
    {
        //movement
        if (playerRunning == true)
        {
            // Speed-up example from reset values: past 250 the speed goes 0.55 to 0.60, the next
            // threshold becomes 750 and the gap 650. Past 750 it goes to 0.642 with the next
            // threshold at 1400. After seven raises (0.05 down to 0.002) the factor turns negative
            // and speed stays at 0.732. Destroy mode postpones raises.
            if (DISTANCE_RUN > nextSpeedUpDistance && !DESTROY_ON && _fSpeedingKoeficient > 0)
            {
                nextSpeedUpDistance += speedIncreaseKoeficient;
                speedIncreaseKoeficient += 150;
                speedOfPlayer += _fSpeedingKoeficient;
                // The companion drone is kept at exactly the player's speed after each raise.
                droneMoving.speedOfDrone = speedOfPlayer;
                _fSpeedingKoeficient -= 0.008f;
            }

            // Flying ignores slowDownKoeficient and the surf budget, but still drains the magnet
            // budget at the scaled fly speed.
            if (playerMovement == PlayerMovement.FLYING)
            {
                transform.Translate((Vector3.forward * speedOfPlayer) * speedOfFlyKoeficient);
                // Eases height toward y 2 by a fraction Time.deltaTime*2 of the remaining gap each
                // step. With a 0.02 step, 4% of the gap closes per call.
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 2, transform.position.z), Time.deltaTime * 2);


                if (MAGNET_ON)
                {
                    _fDistanceLeftWithMaget -= (speedOfPlayer * speedOfFlyKoeficient);
                    // The bar fraction is the remaining distance over the full budget, which is 50
                    // larger per magnet upgrade. For example, with a base of 1000 and 2 upgrades
                    // the budget is 1100, and after 550 units the bar shows 0.5.
                    UIController.Instance.UpdateAbilityBar(_fDistanceLeftWithMaget / (distanceWithMagnet + (UIController.Instance.magnetUpgradeCount * 50)));
                    // When the magnet runs out, the drone returns, the effects stop and the
                    // ability cycle restarts from zero batteries.
                    if (_fDistanceLeftWithMaget <= 0)
                    {
                        MAGNET_ON = false;
                        AudioController.Instance.MagnetSound(false);
                        droneMoving.MoveToDronePos();
                        droneMoving.magnetParticles.SetActive(false);
                        ABILITY_READY = false;
                        ABILITY_ON = false;
                        _iBatteryParts = 0;
                        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
                        UIController.Instance.HideAbilityBar();
                    }
                }
                // Distance while flying counts at the fly-scaled rate, which also feeds the fly
                // mission.
                DISTANCE_RUN += (speedOfPlayer * speedOfFlyKoeficient);
                if (MissionsController.CURRENT_MISSION == MissionsController.FLY)
                {
                    MissionsController.CURRENT_PROGRESS += (speedOfPlayer * speedOfFlyKoeficient);
                }
                // The score shows the distance truncated to an int.
                UIController.Instance.scoreText.text = ((int)DISTANCE_RUN).ToString();
            }
            else
            {
                // Running and surfing move at speedOfPlayer times slowDownKoeficient, but
                // DISTANCE_RUN below adds the unslowed speedOfPlayer.
                transform.Translate((Vector3.forward * speedOfPlayer) * slowDownKoeficient);

                if (_bIsSlowed)
                {
                    // Time.deltaTime inside FixedUpdate equals the fixed step, so recovery is
                    // 0.025 per second of game time.
                    slowDownKoeficient += 0.025f * Time.deltaTime;
                    if (slowDownKoeficient >= 1f)
                    {
                        slowDownKoeficient = 1;
                        _bIsSlowed = false;
                        // When speed is fully recovered, the police drone is told to move back.
                        policeDrone.moveBack = true;
                    }
                }

                DISTANCE_RUN += (speedOfPlayer);

                // Each step's distance counts toward either the surf mission or the run mission,
                // depending on the movement mode.
                if (playerMovement == PlayerMovement.SURFING)
                {
                    if (MissionsController.CURRENT_MISSION == MissionsController.SURF)
                    {
                        MissionsController.CURRENT_PROGRESS += (speedOfPlayer);
                    }
                }
                else
                {
                    if (MissionsController.CURRENT_MISSION == MissionsController.RUN)
                    {
                        MissionsController.CURRENT_PROGRESS += (speedOfPlayer);
                    }
                }

                // Magnet and surf are chained with else-if, so the surf budget does not drain
                // while the magnet is on.
                if (MAGNET_ON)
                {
                    _fDistanceLeftWithMaget -= speedOfPlayer;
                    UIController.Instance.UpdateAbilityBar(_fDistanceLeftWithMaget / (distanceWithMagnet + (UIController.Instance.magnetUpgradeCount * 50)));
                    if (_fDistanceLeftWithMaget <= 0)
                    {
                        MAGNET_ON = false;
                        AudioController.Instance.MagnetSound(false);
                        droneMoving.MoveToDronePos();
                        droneMoving.magnetParticles.SetActive(false);
                        ABILITY_READY = false;
                        ABILITY_ON = false;
                        _iBatteryParts = 0;
                        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
                        UIController.Instance.HideAbilityBar();
                    }
                }
                else if (SURF_ON)
                {
                    _fDistanceLeftWithSurf -= speedOfPlayer;
                    UIController.Instance.UpdateAbilityBar(_fDistanceLeftWithSurf / (distanceWithSurf + (UIController.Instance.surfUpgradeCount * 50)));
                    // When surfing runs out, the ability state is cleared here and EndOfSurfing
                    // returns the player to running.
                    if (_fDistanceLeftWithSurf <= 0)
                    {
                        SURF_ON = false;
                        droneMoving.trailParticles.gameObject.SetActive(false);
                        ABILITY_READY = false;
                        ABILITY_ON = false;
                        print("Surf skoncil");
                        _iBatteryParts = 0;
                        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
                        UIController.Instance.HideAbilityBar();
                        
                        
                        //dame to na run tu
                        EndOfSurfing();
                    }
                }

                UIController.Instance.scoreText.text = ((int)DISTANCE_RUN).ToString();
            }
            // The shader materials receive the player position every running step. The ability
            // material is not updated here.
            sceneMaterial.SetVector("_CharacterPosition", transform.position);
            coinsMaterial.SetVector("_CharacterPosition", transform.position);
        }


        //moving to right left
        if (_bLeftSwipe == true)
        {
            // phase grows by step each call and is used as the Lerp fraction from the current
            // position. For example, with step 0.1 and a 3-unit move the gap goes 2.7, 2.16, 1.51,
            // 0.91, 0.45, 0.18, 0.05, so it snaps on the seventh step.
            phase += step;
            transform.position = Vector3.Lerp(transform.position, new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z), phase);
            // Finishing within 0.1 units snaps x exactly to the lane. It resets phase and the
            // bounce flag and allows side-wall collisions again.
            if (Vector3.Distance(transform.position, new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z)) <= 0.1f)
            {
                transform.position = new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z);
                phase = 0;
                _bLeftSwipe = false;
                _bMoveBack = false;
                playerState = PlayerState.NONE;
                PlayerTriggerScript.CAN_COLLIDE_SIDE_WALL = true;
            }
        }
        else if (_bRightSwipe == true)
        {
            phase += step;
            transform.position = Vector3.Lerp(transform.position, new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z), phase);

            if (Vector3.Distance(transform.position, new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z)) <= 0.1f)
            {
                transform.position = new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z);
                phase = 0;
                _bRightSwipe = false;
                _bMoveBack = false;
                playerState = PlayerState.NONE;
                PlayerTriggerScript.CAN_COLLIDE_SIDE_WALL = true;
            }
        }

        //fly fast move up
        if (_bStartFlying)
        {
            // The fly-rise moves at twice the jump speed with the same deceleration and stops once
            // the speed reaches zero. Forward flight then holds height through the Lerp toward y
            // 2.
            transform.Translate(Vector3.up * _fCurrentJumpingSpeed * 2);
            _fCurrentJumpingSpeed = _fCurrentJumpingSpeed - (gravityModifier);
            _iNumberOfAscendingFrames++;
            if (_fCurrentJumpingSpeed <= 0)
            {
                _bStartFlying = false;
                _fCurrentJumpingSpeed = 0;
            }
        }

        else if (_bMovingUp)
        {
            print("translatujem hore " + (Vector3.up * _fCurrentJumpingSpeed));
            // Rising moves by the current speed, then slows by gravityModifier.
            transform.Translate(Vector3.up * _fCurrentJumpingSpeed);
            _fCurrentJumpingSpeed = _fCurrentJumpingSpeed - (gravityModifier);
            _iNumberOfAscendingFrames++;
            // At the apex the speed is clamped to 0, and each further step increments
            // _iMovingUpCounter. The sixth such step switches to jumping down, which gives a short
            // hover.
            if (_fCurrentJumpingSpeed <= 0)
            {
                _iMovingUpCounter++;
                _fCurrentJumpingSpeed = 0;
                if (_iMovingUpCounter > 5)
                {
                    _bMovingDown = true;
                    _bMovingUp = false;
                    _iMovingUpCounter = 0;
                }
            }
        }


        else if (_bMovingDown)
        {
            transform.Translate(Vector3.down * _fCurrentJumpingSpeed);
            // Descending speed grows by gravityModifier each step, mirroring the rise, while the
            // step count runs back down.
            _fCurrentJumpingSpeed = _fCurrentJumpingSpeed + gravityModifier;
            _iNumberOfAscendingFrames--;

            RaycastHit hit;

            // The probe casts 15 units down from the forward raycast origin, against the Walkable
            // layer only.
            if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 15, 1 << LayerMask.NameToLayer("Walkable")))
            {
                if (playerMovement == PlayerMovement.SURFING)
                {
                    // A surfing landing happens when the character is within 0.02 of 0.15 above
                    // the ground ahead.
                    if (transform.position.y - (hit.point.y + 0.15f) < 0.02f)
                    {
                        print("end moving down surfing");
                        _bMovingDown = false;
                        IS_JUMPING = false;
                        playerState = PlayerState.NONE;
                        AudioController.Instance.PlayPlayerHit();
                    }
                }
                else
                {
                    // Walkable ground ahead that is higher than y -3.6, during a descent from a
                    // jump that began low and outside IS_IN_NABEH, is handled as hitting a raised
                    // obstacle.
                    if (!_bJumpInNabeh && hit.point.y > -3.6f && _bIsUpWhenJumpStarted == false && IS_IN_NABEH == false)
                    {
                        print(" hej a udierem stenu, skapem abo sa odrazim :D , left " + _bLeftSwipe + " right " + _bRightSwipe + " move back " + _bMoveBack + " moja vyska " + transform.position.y);
                        _bSwipeUp = false;

                        // Destroy mode and flying ignore the hit. During a lane change it becomes
                        // a side-wall stumble, otherwise a frontal crash. A bounce already in
                        // progress is never punished again.
                        if (DESTROY_ON == false && playerMovement != PlayerMovement.FLYING)
                        {
                            if (_bLeftSwipe == true || _bRightSwipe == true)
                            {
                                if (_bMoveBack == false)
                                {
                                    PlayerHitSideWall();
                                }
                            }
                            else if (_bMoveBack == false)
                            {
                                PlayerDie(true);
                            }
                        }
                    }
                    else if (transform.position.y - hit.point.y < 0.02f && _fCurrentJumpingSpeed > 0)
                    {
                        _bMovingDown = false;
                        IS_JUMPING = false;
                        playerState = PlayerState.NONE;
                        print("end moving down running");
                    }
                }
            }

            // Once the descent has used up the rise count, the jump ends. If the ground is still
            // more than 3.2 below, a fall takes over instead of a snap to the ground.
            if (_iNumberOfAscendingFrames <= 0)
            {
                IS_JUMPING = false;
                _bMovingDown = false;
                if (playerMovement != PlayerMovement.SURFING)
                {
                    if (transform.position.y - (hit.point.y - 0.2f) > 3.2f)
                    {
                        StartFalling();
                    }
                }
            }
        }

        else if (_bFallingDown == true)
        {
            IS_JUMPING = false;
            RaycastHit hit;
            if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 15, 1 << LayerMask.NameToLayer("Walkable")))
            {
                // A fall moves at a constant speed, set by whichever method started it. It only
                // moves while the probe finds Walkable ground within 15 units.
                transform.Translate(Vector3.down * _fCurrentJumpingSpeed);
                if (playerMovement == PlayerMovement.SURFING)
                {
                    // A surfing fall ends within 2 units of its surf height.
                    // FallEndedAndSurfingStarted then keeps the shadow off.
                    if (transform.position.y - (hit.point.y + 0.15f) < 2)
                    {
                        _bFallingDown = false;
                        _bSwipeUp = false;
                        print("teraz som dopadol");
                        FallEndedAndSurfingStarted();
                        playerState = PlayerState.NONE;
                       
                    }
                }

                else if (transform.position.y - (hit.point.y - 0.2f) < 2)
                {
                    // A running fall ends within 2 units of the run height. The ground snap below
                    // covers the remaining gap on later steps.
                    _bFallingDown = false;
                    _bSwipeUp = false;
                    print("teraz som dopadol " + playerMovement);
                    FallEndedAndRunningStarted();
                    playerState = PlayerState.NONE;
                    AudioController.Instance.PlayPlayerHit();
                }
            }
        }

        else if (_bFallDownToRoll == true)
        {
            RaycastHit hit;
            if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 20, 1 << LayerMask.NameToLayer("Walkable")))
            {
                // A roll-drop moves at three times the jump speed with a 20-unit probe. It ends
                // only above a collider tagged Ground, within 0.5 units.
                transform.Translate(Vector3.down * _fCurrentJumpingSpeed);
                if (hit.collider.tag == ("Ground"))
                {
                    if (transform.position.y - (hit.point.y - 0.2f) < 0.5f)
                    {
                        IS_JUMPING = false;
                        _bFallDownToRoll = false;
                    }
                }
            }
        }

        else
        {
            // The ground snap runs when no vertical mode is active, except while flying or dead.
            // It is skipped during a normal lane change but not during a bounce-back.
            if (playerMovement != PlayerMovement.FLYING && playerState != PlayerState.DEAD)
            {
                if (((_bLeftSwipe == false) && (_bRightSwipe == false)) || (_bMoveBack == true))
                {

                    RaycastHit hit;

                    if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 15, 1 << LayerMask.NameToLayer("Walkable")))
                    {
                        if (playerMovement == PlayerMovement.SURFING)
                        {
                            // Surfing rides 0.15 above the ground ahead. A drop of more than 3.2
                            // starts a surfing fall.
                            if (transform.position.y - (hit.point.y + 0.15f) > 3.2f)
                            {
                                StartFallingWhileSurfing();
                            }
                            else
                            {
                                _fHeightOfGround = (hit.point.y - 0.2f);
                                transform.position = new Vector3(transform.position.x, hit.point.y + 0.15f, transform.position.z);
                            }
                        }

                        else
                        {
                            // Running rides 0.2 below the hit point. A gap larger than 3.2 starts
                            // a fall, and smaller gaps snap y onto the ground at once.
                            shadowRenderer.enabled = true;
                            if (transform.position.y - (hit.point.y - 0.2f) > 3.2f)
                            {
                                StartFallingWhileRunning();
                            }
                            else
                            {
                                _fHeightOfGround = (hit.point.y - 0.2f);
                                transform.position = new Vector3(transform.position.x, hit.point.y - 0.2f, transform.position.z);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns to the idle menu state. Stopping playerRunning halts forward motion, distance and
    /// speed-ups in FixedUpdate.
    /// </summary>
    public void MainMenu()
    {
        _animator.SetTrigger("Idle");
        playerRunning = false;
        UIController.Instance.currentScreen = CurrentScreen.MAIN_MENU;
        ResetPlayerPosition();
        AudioController.Instance.PLayBgMusic();
    }

    /// <summary>
    /// Switches to the game screen and the run animation. Forward motion waits until EventStartGame
    /// sets playerRunning.
    /// </summary>
    public void PlayGame()
    {
        print("PlayGame player controller");
        UIController.Instance.currentScreen = CurrentScreen.GAME;
        _animator.SetTrigger("StartRunning");
        _playerCollider.enabled = false;
        _animator.speed = 1;
        canDie = true;
        AudioController.Instance.PLayBgMusic();
        _bCanBeRevived = true;
    }

    /// <summary>
    /// Starts a jump only when none is in progress and no lane change is running. The jump sound
    /// plays before that check, so it also plays for a refused jump.
    /// </summary>
    public void StartJumping()
    {
        print("swipe up + " + _bSwipeUp + " left swipe " + _bLeftSwipe + " right swipe " + _bRightSwipe);
        if (playerState == PlayerState.DEAD)
        {
            print("neskacem bo mrtvy som");
            return;
        }

        AudioController.Instance.PlayPlayerJump();
        if ((_bSwipeUp == false) && (_bLeftSwipe == false) && (_bRightSwipe == false))
        {
            shadowRenderer.enabled = false;
            if (MissionsController.CURRENT_MISSION == MissionsController.JUMP)
            {
                MissionsController.CURRENT_PROGRESS++;
            }

            print("toto hej");
            IS_JUMPING = true;
            // Resets the rise count and apex counter so FixedUpdate's rise and descent start from
            // zero for this jump.
            _iNumberOfAscendingFrames = 0;
            _bSwipeUp = true;
            _bMovingDown = false;
            _iMovingUpCounter = 0;
            _bMovingUp = true;
            _fCurrentJumpingSpeed = heightOfJump;
            // Remembers whether this jump began inside IS_IN_NABEH, which is later used to skip
            // the frontal wall check.
            if (IS_IN_NABEH)
            {
                _bJumpInNabeh = true;
            }
            else
            {
                _bJumpInNabeh = false;
            }

            if (playerMovement == PlayerMovement.SURFING)
            {
                _animator.SetTrigger("SurfJump");
            }
            else
            {
                _animator.SetTrigger("JumpNormal");       
            }

            // A start height of -4 or above marks the jump as starting from a raised surface.
            if (transform.position.y >= -4)
            {
                _bIsUpWhenJumpStarted = true;
            }
            else
            {
                _bIsUpWhenJumpStarted = false;
            }


            _animator.SetBool("JumpToFall", false);
        }
    }
    /// <summary>
    /// Cuts a rise short: it switches straight to jumping down from zero speed and adds 2 steps to
    /// the descent count. It does nothing when dead or flying, and during a roll-drop it only stops
    /// the rise.
    /// </summary>
    public void EndJumping()
    {
        print("end jumping");
        if (playerState != PlayerState.DEAD && playerMovement != PlayerMovement.FLYING)
        {
            if (!_bFallDownToRoll)
            {
                shadowRenderer.enabled = false;
                _bMovingDown = true;
                _fCurrentJumpingSpeed = 0;
                _iNumberOfAscendingFrames += 2;
            }
            _bMovingUp = false;
        }
    }

    /// <summary>
    /// A fall at full jump speed, used when a jump or stumble ends far above the ground. The
    /// JumpToFall animator bool is set.
    /// </summary>
    public void StartFalling()
    {
        print("no kde to som fall");
        _fCurrentJumpingSpeed = heightOfJump;
        _bMovingDown = false;
        _bMovingUp = false;
        _bFallingDown = true;
        shadowRenderer.enabled = false;
        _bSwipeUp = true;
        _animator.SetBool("JumpToFall", true);
    }

    /// <summary>
    /// A fall at 0.6 times the jump speed after running off an edge. It is ignored when the player
    /// is dead.
    /// </summary>
    public void StartFallingWhileRunning()
    {
        print("no kde to som");
        if (playerState != PlayerState.DEAD)
        {
            _fCurrentJumpingSpeed = heightOfJump * 0.6f;
            _bMovingDown = false;
            _bMovingUp = false;
            shadowRenderer.enabled = false;
            _bSwipeUp = true;
            _bFallingDown = true;
            _animator.ResetTrigger("Run");
            _animator.SetTrigger("Fall");
        }
    }

    /// <summary>
    /// Same speed as a running fall, but with the surf animation and the FALLING state. It has no
    /// dead check.
    /// </summary>
    public void StartFallingWhileSurfing()
    {
        print("3 pica");
        _fCurrentJumpingSpeed = heightOfJump * 0.6f;
        shadowRenderer.enabled = false;
        _bMovingDown = false;
        _bMovingUp = false;
        _bSwipeUp = true;
        _bFallingDown = true;
        _animator.SetTrigger("SurfFall");
        playerState = PlayerState.FALLING;
    }


    /// <summary>
    /// Clears every vertical flag and restores the shadow. The animation follows the current mode
    /// unless the player is dead.
    /// </summary>
    public void FallEndedAndRunningStarted()
    {
        print("fall ended and running starterd " + playerMovement);
        _bSwipeUp = false;
        _bMovingDown = false;
        shadowRenderer.enabled = true;
        _bMovingUp = false;
        _bFallingDown = false;
        _animator.ResetTrigger("Fall");
        if (playerState != PlayerState.DEAD)
        {
            if (playerMovement == PlayerMovement.SURFING)
            {
                _animator.SetTrigger("SurfFromFall");
            }
            else
            {
                _animator.SetTrigger("Run");
            }
            playerState = PlayerState.NONE;
        }
    }

    /// <summary>
    /// Clears every vertical flag but keeps the shadow hidden, as surfing does elsewhere.
    /// </summary>
    public void FallEndedAndSurfingStarted()
    {
        _bSwipeUp = false;
        _bMovingDown = false;
        _bMovingUp = false;
        _bFallingDown = false;
        shadowRenderer.enabled = false;
        _animator.SetTrigger("SurfFromFall");
    }

    /// <summary>
    /// In the air, a slide becomes a roll-drop at three times the jump speed. On the ground, it
    /// only triggers the roll animation.
    /// </summary>
    public void StartSliding()
    {

        if(_bMovingDown || _bMovingUp || _bFallingDown)
        {
            _bFallDownToRoll = true;
            if (playerMovement == PlayerMovement.SURFING)
            {
                print("rolujem surf");
                _animator.SetTrigger("SurfRoll");
            }
            else
            {
                print("rolujem run");
                _animator.SetTrigger("Rolling");
            }
            _fCurrentJumpingSpeed = heightOfJump * 3;
          
        }
        else
        {
            if (playerMovement == PlayerMovement.SURFING)
            {
                _animator.SetTrigger("SurfRoll");
            }
            else
            {
                _animator.SetTrigger("Rolling");
            }
        }
        if (MissionsController.CURRENT_MISSION == MissionsController.SLIDE)
        {
            MissionsController.CURRENT_PROGRESS++;
        }
        AudioController.Instance.PlayPlayerRoll();
        // All other vertical flags are cleared after the branch, so FixedUpdate runs only the
        // roll-drop mode, if it was set.
        _bSwipeUp = false;
        _bMovingDown = false;
        _bMovingUp = false;
        _bFallingDown = false;
        _bJumpInstantlyAfterFall = false;
    }

    /// <summary>
    /// The swipe subscription only exists while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        SwipeController.FINGER_SWIPE_DELEGATE += SwipeManager;
    }

    void OnDisable()
    {
        SwipeController.FINGER_SWIPE_DELEGATE -= SwipeManager;
    }

    /// <summary>
    /// Places the player the same way as ResetPlayerPosition and locks its physics. It leaves the
    /// distance, speed, batteries and other ability state untouched, and ends only the magnet and
    /// the police drone.
    /// </summary>
    public void MovePLayerToStarterPosForResult()
    {
        transform.position = new Vector3(0.1f, -7.45f, -12.93f);
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        playerState = PlayerState.NONE;
        playerAbility = PlayerAbility.NONE;
        playerMovement = PlayerMovement.RUNNING;
        // Kinematic with all axes frozen, so only transform writes move the player until a death
        // re-enables physics.
        _playerRigidbody.isKinematic = true;
        _playerRigidbody.useGravity = false;
        _playerRigidbody.velocity = Vector3.zero;
        _playerRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        _playerCollider.enabled = false;
        canDie = true;
        MAGNET_ON = false;
        droneMoving.MoveToDronePos();
        AudioController.Instance.MagnetSound(false);
        droneMoving.magnetParticles.SetActive(false);
        policeDrone.gameObject.SetActive(false);
        AudioController.Instance.SirensSound(false);
    }

    /// <summary>
    /// Puts the player back to the start pose and locked physics. It stops any pending tutorial
    /// respawn, restores normal time scale, picks the next ability and clears all run state.
    /// </summary>
    public void ResetPlayerPosition()
    {
        transform.position = new Vector3(0.1f, -7.45f, -12.93f);
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        playerState = PlayerState.NONE;
        playerAbility = PlayerAbility.NONE;
        playerMovement = PlayerMovement.RUNNING;
        _playerRigidbody.isKinematic = true;
        _playerRigidbody.useGravity = false;
        _playerRigidbody.velocity = Vector3.zero;
        _playerRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        _playerCollider.enabled = false;
        canDie = true;
        if (SpawningController.Instance.wasSpawnedTutorial == true)
        {
            swipeArrow.SetActive(false);
        }

        if (respawnInTutorialCoroutine != null)
        {
            StopCoroutine(respawnInTutorialCoroutine);
            respawnInTutorialCoroutine = null;
        }

        // Undoes any slow motion left by SlowDownCoroutine.
        Time.timeScale = 1;
        policeDrone.gameObject.SetActive(false);
        AudioController.Instance.SirensSound(false);
        // The next ability is chosen before the variables are cleared, so the UI shows it for the
        // new run.
        GetRandomAbility();
        ResetVariables();
    }

    /// <summary>
    /// Restores the speed schedule to 250, 500, 0.55 and 0.05. It also turns off every ability flag
    /// and its effects and zeroes the battery count.
    /// </summary>
    private void ResetVariables()
    {
        _bLeftSwipe = false;
        _bRightSwipe = false;
        _bSwipeUp = false;
        _bSwipeDown = false;
        // The lane target starts at -0.25 while CURRENT_LINE is 0.
        _fNextPositionOnLine = -0.25f;
        DISTANCE_RUN = 0;
        nextSpeedUpDistance = 250;
        speedOfPlayer = 0.55f;
        droneMoving.speedOfDrone = speedOfPlayer;
        speedIncreaseKoeficient = 500;
        _bMovingUp = false;
        _bMovingDown = false;
        _bFallingDown = false;
        _bTriggerRunAfterJump = false;
        _bFallDownToRoll = false;
        _bStartFlying = false;
        _bStartSurfing = false;
        CURRENT_LINE = 0;
        IS_JUMPING = false;
        _fCounter = 0;
        MAGNET_ON = false;
        droneMoving.MoveToDronePos();
        AudioController.Instance.MagnetSound(false);
        MULTIPLIER_ON = false;
        DESTROY_ON = false;
        FLY_ON = false;
        AudioController.Instance.LietanieSound(false);
        SURF_ON = false;
        droneMoving.magnetParticles.SetActive(false);
        droneMoving.trailParticles.gameObject.SetActive(false);
        CameraFollowScript.IS_DOWN = false;
        _iBatteryParts = 0;
        ABILITY_READY = false;
        ABILITY_ON = false;
        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
        _fSpeedingKoeficient = 0.025f * 2;
        slowDownKoeficient = 1;
        _bIsSlowed = false;
        _bJumpInstantlyAfterFall = false;
        shadowRenderer.enabled = true;
        _bJumpInNabeh = false;
        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
        AudioController.Instance.SirensSound(false);
        UIController.Instance.policeWarning.HideWarning();
        UIController.Instance.ResetCoins();
    }


    /// <summary>
    /// While surfing, a hit only ends the surf. Nearby obstacles are removed and the player stays
    /// alive, snapped onto its lane.
    /// </summary>
    public void PlayerDie(bool wallHit)
    {
        CameraShaker.Instance.ShakeOnce(4.0f, 2.0f, 0.25f, 0.25f);
        AudioController.Instance.PlayPlayerHit();
        if (playerMovement == PlayerMovement.SURFING)
        {
            print("ozivujem sa");
            SpawningController.Instance.DespawnCloseObstacles(transform.position, _fNextPositionOnLine);
            UIController.Instance.HideAbilityBar();
            poofParticle.Play();
            transform.position = new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z);
            EndOfSurfing();
        }
        else
        {
            print("skapal som");
            playerState = PlayerState.DEAD;
            AudioController.Instance.PlayResultIn();
            // On death the player is stepped back 1.5 units, then physics is enabled so gravity
            // drops the body.
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1.5f);


            _playerRigidbody.isKinematic = false;
            _playerRigidbody.useGravity = true;
            _playerRigidbody.velocity = Vector3.zero;
            _playerRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            _playerCollider.enabled = true;

            _bMoveBack = false;
            _bLeftSwipe = false;
            _bRightSwipe = false;
            _bMovingDown = false;
            _bMovingUp = false;
            _bFallingDown = false;
            _bFallDownToRoll = false;
            _bSwipeDown = false;
            _bSwipeUp = false;
            AudioController.Instance.LietanieSound(false);
          
            AudioController.Instance.MagnetSound(false);  
            policeDrone.moveBack = false;
            if (MAGNET_ON)
            {
                MAGNET_ON = false;
                droneMoving.MoveToDronePos();
                droneMoving.magnetParticles.SetActive(false);
                ABILITY_READY = false;
                ABILITY_ON = false;
                _iBatteryParts = 0;
                UIController.Instance.RefreshBatteryCount(_iBatteryParts);
                UIController.Instance.HideAbilityBar();
            }

            UIController.Instance.ResetSemenoBar();
            // A wall hit plays Crash. Otherwise the forward death plays and the police drone and
            // companion drone react.
            if (wallHit)
            {
                _animator.SetTrigger("Crash");
            }
            else
            {

                _animator.SetTrigger("DieForward");
                policeDrone.KillPlayer();
                droneMoving.RunAway();
            }
            playerRunning = false;

            // In the tutorial every death respawns the player. A stored enumerator is restarted
            // rather than replaced while a respawn is still pending.
            if (TUTORIAL_ON)
            {
                if (respawnInTutorialCoroutine == null)
                {
                    respawnInTutorialCoroutine = RespawnInTutorial();
                }

                StartCoroutine(respawnInTutorialCoroutine);
            }
            else if (_bCanBeRevived)
            {
                // The revive window needs at least 500 coins. Without them the result screen
                // follows after one second.
                _bCanBeRevived = false;
                if (UIController.Instance.coinsCount >= 500)
                {
                    UIController.Instance.reviveWindow.SetActive(true);
                    UIController.Instance.currentScreen = CurrentScreen.REVIVE;
                }
                else
                {
                    StartCoroutine(PlayerDieCoroutine());
                }

            }
            else
            {
                StartCoroutine(PlayerDieCoroutine());
            }
        }
    }

    /// <summary>
    /// Waits one second of scaled time before showing the result screen.
    /// </summary>
    IEnumerator PlayerDieCoroutine()
    {
        yield return new WaitForSeconds(1f);
        UIController.Instance.ResultScreenIn();
    }

    /// <summary>
    /// Spends 500 coins and removes nearby obstacles. It returns the player to running on its lane
    /// with locked physics and half a second during which canDie is false.
    /// </summary>
    public void RevivePlayerFromReviveScreen()
    {
        if (UIController.Instance.coinsCount < 500)
            return;

        UIController.Instance.coinsCount -= 500;
        UIController.Instance.coinsCountText.text = UIController.Instance.coinsCount.ToString();
        UIController.Instance.coinsCountResult.text = UIController.Instance.coinsCount.ToString();
        UIController.Instance.reviveWindow.SetActive(false);
        poofParticle.Play();
        transform.position = new Vector3(_fNextPositionOnLine, transform.position.y, transform.position.z);
        AudioController.Instance.PLayBgMusic();
        SpawningController.Instance.DespawnCloseObstacles(transform.position, _fNextPositionOnLine);
        playerState = PlayerState.NONE;
        playerAbility = PlayerAbility.NONE;
        playerMovement = PlayerMovement.RUNNING;
        _playerRigidbody.isKinematic = true;
        _playerRigidbody.useGravity = false;
        _playerRigidbody.velocity = Vector3.zero;
        _playerRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        _playerCollider.enabled = false;
        canDie = false;
        _bSwipeDown = false;
        _bSwipeUp = false;
        _bLeftSwipe = false;
        _bRightSwipe = false;
        StartCoroutine(CanDieReset());
        UIController.Instance.currentScreen = CurrentScreen.GAME;
        droneMoving.ResetDronePosition();
        slowDownKoeficient = 1;
        _animator.SetTrigger("Run");
        playerRunning = true;
        AudioController.Instance.SirensSound(false);
        UIController.Instance.policeWarning.HideWarning();
        AudioController.Instance.SirensSound(false);
        _bIsSlowed = false;
        policeDrone.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores canDie after 0.5 seconds of scaled time.
    /// </summary>
    IEnumerator CanDieReset()
    {
        yield return new WaitForSeconds(0.5f);
        canDie = true;
    }

    /// <summary>
    /// Returns time to normal speed, blacks out the screen, then resets state and places the player
    /// at the tutorial respawn point. Both waits are affected by Time.timeScale.
    /// </summary>
    IEnumerator RespawnInTutorial()
    {
        if(slowCoroutine != null)
        {
            StopCoroutine(slowCoroutine);
        }
        StartCoroutine(SpeedUpCoroutine());

        yield return new WaitForSeconds(0.4f);
        UIController.Instance.BlackOutScreenIN();
        yield return new WaitForSeconds(0.3f);
        UIController.Instance.policeWarning.HideWarning();
        AudioController.Instance.SirensSound(false);
        AudioController.Instance.PLayBgMusic();
        playerState = PlayerState.NONE;
        playerAbility = PlayerAbility.NONE;
        playerMovement = PlayerMovement.RUNNING;
        _playerRigidbody.isKinematic = true;
        _playerRigidbody.useGravity = false;
        _playerRigidbody.velocity = Vector3.zero;
        _playerRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        _playerCollider.enabled = false;
        _bSwipeDown = false;
        _bSwipeUp = false;
        _bLeftSwipe = false;
        _bRightSwipe = false;
        // Stage 1 restores lane 1, and every other stage restores lane 0.
        if(tutorialStage == 1)
        {
            CURRENT_LINE = 1;
        }
        else
        {
            CURRENT_LINE = 0;
        }
        
        transform.position = new Vector3(positionForRespawnInTutorial.x, transform.position.y, positionForRespawnInTutorial.z);
        _animator.SetTrigger("Run");
        playerRunning = true;
        _bIsSlowed = false;
        policeDrone.gameObject.SetActive(false);
        AudioController.Instance.SirensSound(false);
        // Cleared so the next tutorial death creates a new enumerator.
        respawnInTutorialCoroutine = null;
    }


    /// <summary>
    /// The budget is the base distance plus 50 per upgrade. The drone moves to its magnet position
    /// and the bar appears.
    /// </summary>
    public void MagnetCollected()
    {
        _fDistanceLeftWithMaget = distanceWithMagnet + (UIController.Instance.magnetUpgradeCount * 50);
        droneMoving.magnetParticles.SetActive(true);
        MAGNET_ON = true;
        AudioController.Instance.MagnetSound(true);
        droneMoving.MoveToMagnetPos();
        UIController.Instance.ShowAbilityBar();
    }

    /// <summary>
    /// Below the cap, each battery counts up, and reaching the cap starts the ability. With cap 5,
    /// sounds 0 to 4 play and the fifth battery activates. Beyond the cap, or while an ability is
    /// on, each battery instead adds 50 to a running magnet or surf budget.
    /// </summary>
    public void AddBatteryPart()
    {
        if (MissionsController.CURRENT_MISSION == MissionsController.BATTERIES)
        {
            MissionsController.CURRENT_PROGRESS++;
        }
        print("Ability on " + ABILITY_ON);
        if (!ABILITY_ON)
        {
            if (_iBatteryParts < batteryPartCap)
            {
                // The sound index is the count before this battery is added.
                AudioController.Instance.PlayBatteryCollect(_iBatteryParts);
                _iBatteryParts++;
                UIController.Instance.RefreshBatteryCount(_iBatteryParts);
                if (_iBatteryParts == batteryPartCap)
                {
                    print("Battery READYYYYYY");
                    ABILITY_READY = true;
                    ActivateRandomAbility();
                }
            }
            else
            {
                if (MAGNET_ON == true)
                {
                    AudioController.Instance.PlayBatteryCollect(0);
                    print("vola sa to?");
                    _fDistanceLeftWithMaget = _fDistanceLeftWithMaget + 50;
                }

                if (SURF_ON == true)
                {
                    AudioController.Instance.PlayBatteryCollect(0);
                    print("vola sa to?");
                    _fDistanceLeftWithSurf = _fDistanceLeftWithSurf + 50;
                }
            }
        }
        else
        {
            if (MAGNET_ON == true)
            {
                print("vola sa to?");
                AudioController.Instance.PlayBatteryCollect(0);
                _fDistanceLeftWithMaget = _fDistanceLeftWithMaget + 50;
            }

            if (SURF_ON == true)
            {
                print("vola sa to?");
                AudioController.Instance.PlayBatteryCollect(0);
                _fDistanceLeftWithSurf = _fDistanceLeftWithSurf + 50;
            }
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so each of the four abilities has a 1
    /// in 4 chance.
    /// </summary>
    public void GetRandomAbility()
    {
        switch (Random.Range(0, 4))
        {
            case 0:
                _nextAbility = NextAbility.SURF;
                break;
            case 1:
                _nextAbility = NextAbility.FLY;
                break;
            case 2:
                _nextAbility = NextAbility.MAGNET;
                break;
            case 3:
                _nextAbility = NextAbility.DESTROY;
                break;

        }
        // The UI label is the enum name of the chosen ability.
        UIController.Instance.RefreshNextAbility(_nextAbility.ToString());
    }

    /// <summary>
    /// It only fires on the game screen while alive, ready and not already in an ability. If
    /// refused, ABILITY_READY stays set and later batteries go to budget extensions.
    /// </summary>
    public void ActivateRandomAbility()
    {
        if (ABILITY_READY && ABILITY_ON == false &&  playerState != PlayerState.DEAD && UIController.Instance.currentScreen == CurrentScreen.GAME)
        {
            ABILITY_READY = false;
            ABILITY_ON = true;
            UIController.Instance.HidewNextAbility();
            switch (_nextAbility)
            {
                case NextAbility.MAGNET:
                    print("activoval som magnet");
                    MagnetCollected();
                    break;
                case NextAbility.SURF:
                    print("activoval som surf");
                    StartSurfing();
                    break;
                case NextAbility.FLY:
                    print("activoval som fly");
                    StartFlying();
                    break;
                case NextAbility.DESTROY:
                    print("activoval som destroy");
                    StartDestroying();
                    break;

            }
            if (MissionsController.CURRENT_MISSION == MissionsController.ABILITIES)
            {
                MissionsController.CURRENT_PROGRESS++;
            }
            // The following ability is drawn immediately, so the UI always shows the next one.
            GetRandomAbility();
        }
    }

    /// <summary>
    /// Surfing only starts from RUNNING or SLOW_RUN. Mid-air it switches modes in place; on the
    /// ground it starts a jump-sized rise onto the board.
    /// </summary>
    public void StartSurfing()
    {
        if (playerMovement == PlayerMovement.RUNNING || playerMovement == PlayerMovement.SLOW_RUN)
        {
            _fDistanceLeftWithSurf = distanceWithSurf + (UIController.Instance.surfUpgradeCount * 50);
            SURF_ON = true;
            droneMoving.trailParticles.gameObject.SetActive(true);
            shadowRenderer.enabled = false;
            AudioController.Instance.SurfSound(true);
            UIController.Instance.ShowAbilityBar();
            if (_bFallingDown || _bMovingDown || _bMovingUp)
            {
                playerMovement = PlayerMovement.SURFING;
                _animator.SetTrigger("SurfFromFall");
                EventMoveDroneToSurfPos();
            }
            else
            {
                playerMovement = PlayerMovement.SURFING;
                _iMovingUpCounter = 0;
                _bMovingUp = true;
                _bSwipeUp = true;
                _iNumberOfAscendingFrames = 0;
                _fCurrentJumpingSpeed = heightOfJump;
                _animator.SetTrigger("Surfing");
            }

           
        }
    }

    /// <summary>
    /// Stops any rise or descent and hands the drone the current speed. It spawns a destroy pattern
    /// 70 units ahead. While DESTROY_ON is set, speed-ups and vertical swipes are off.
    /// </summary>
    public void StartDestroying()
    {
        _bMovingUp = false;
        _bMovingDown = false;
        droneMoving.StartDestroying(speedOfPlayer);
        SpawningController.Instance.SpawnNextDestroyingPattern(transform.position.z + 70);
        DESTROY_ON = true;
        ABILITY_READY = false;
    }

    /// <summary>
    /// Ends destroy mode, clears the ability flags and restarts the battery count from zero.
    /// </summary>
    public void StopDestroying()
    {
        droneMoving.StopDestroying(speedOfPlayer);
        DESTROY_ON = false;
        ABILITY_READY = false;
        ABILITY_ON = false;
        _bSwipeUp = false;
        _bSwipeDown = false;
        _iBatteryParts = 0;
        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
    }

    /// <summary>
    /// Switches to FLYING and starts the fast rise. Any jump in progress is cancelled and coins are
    /// spawned in the air from the current z.
    /// </summary>
    public void StartFlying()
    {
        FLY_ON = true;
        playerMovement = PlayerMovement.FLYING;
        print("zacianm leteit a moving up je " + _bMovingUp);
        // When started during a rise, a different trigger is used and the drone is moved to the
        // hand position at once.
        if (_bMovingUp)
        {
            _animator.SetTrigger("FlyInstant");
            EventMoveDroneToHandPos();
        }
        else
        {
            _animator.SetTrigger("Fly");
        }
        _bStartFlying = true;
        _iNumberOfAscendingFrames = 0;
        _fCurrentJumpingSpeed = heightOfJump;
        _bMovingDown = false;
        _bMovingUp = false;
        _bSwipeUp = false;
        shadowRenderer.enabled = false;
        AudioController.Instance.LietanieSound(true);
        IS_JUMPING = false;
        SpawningController.Instance.SpawnNextCoinsInAir(transform.position.z);
        print("movement " + playerMovement);
    }

    /// <summary>
    /// Leaves flight by falling at full jump speed in RUNNING mode, and ends the ability cycle.
    /// </summary>
    public void EndOfFlying()
    {
        print("aha");
        FLY_ON = false;
        shadowRenderer.enabled = false;
        AudioController.Instance.LietanieSound(false);
        playerState = PlayerState.FALLING;


        _animator.SetTrigger("Fall");
        _bFallingDown = true;
        _fCurrentJumpingSpeed = heightOfJump;
        
        droneMoving.MoveToDronePos();

        playerMovement = PlayerMovement.RUNNING;
        ABILITY_READY = false;
        ABILITY_ON = false;
        _iBatteryParts = 0;
        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
    }

    /// <summary>
    /// Returns to running and ends the surf ability. When the JUMPING state is set, a fall is
    /// started so the running landing logic takes over.
    /// </summary>
    public void EndOfSurfing()
    {
        print("end of surfing");
        _animator.ResetTrigger("Surfing");
        _animator.SetTrigger("Run");
        droneMoving.MoveToDronePos();
        SURF_ON = false;
        droneMoving.trailParticles.gameObject.SetActive(false);
        shadowRenderer.enabled = true;
        ABILITY_READY = false;
        ABILITY_ON = false;
        AudioController.Instance.PlaySurfEnd();
        AudioController.Instance.SurfSound(false);
        _iBatteryParts = 0;
        UIController.Instance.RefreshBatteryCount(_iBatteryParts);
        if (playerState == PlayerState.JUMPING)
        {
            _bFallingDown = true;
        }
        playerMovement = PlayerMovement.RUNNING;
    }

    /// <summary>
    /// The first stumble slows the player to 0.75 speed and sends the police drone at that same
    /// speed with a warning and a shake. A second stumble before full recovery kills the player.
    /// </summary>
    public void Stumble(bool triggerAnim)
    {
        print("stumbled " + _bSwipeUp);
        if (_bIsSlowed == false)
        {
            _bIsSlowed = true;
            slowDownKoeficient = 0.75f;
            if (MissionsController.CURRENT_MISSION == MissionsController.TRIP)
            {
                MissionsController.CURRENT_PROGRESS++;
            }

            policeDrone.speedOfMoving = speedOfPlayer * slowDownKoeficient;
            policeDrone.moveBack = true;
            policeDrone.gameObject.SetActive(true);

            UIController.Instance.policeWarning.ShowWarning();
            AudioController.Instance.SirensSound(true);
            CameraShaker.Instance.ShakeOnce(4.0f, 2.0f, 0.25f, 0.25f);
            if (triggerAnim && playerMovement != PlayerMovement.SURFING)
            {
                _animator.SetTrigger("Stumble");
            }
        }
        else
        {
            PlayerDie(false);
        }
    }

    /// <summary>
    /// Stumbles, then bounces back to the lane the player came from, since CURRENT_LINE already
    /// holds the target. For example, moving left from lane 1 to 0 sets CURRENT_LINE back to 1.
    /// </summary>
    public void PlayerHitSideWall()
    {
        print("player hit side wall " + _bIsSlowed);
        Stumble(false);

        bool triggerJumbSide = false;

        RaycastHit hit;
        if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 15, 1 << LayerMask.NameToLayer("Walkable")))
        {
            if (hit.collider.tag == "Ground")
            {
                // More than 2 units above Ground counts as airborne, so the return lerp starts
                // directly instead of through a side-jump animation.
                if (transform.position.y - (hit.point.y - 0.2f) > 2)
                {
                    triggerJumbSide = true;
                }
            }
        }
        // Any side hit that is not a left move is handled as a right move.
        if (IsMovingLeft())
        {
            if (CURRENT_LINE == 0)
            {
                CURRENT_LINE = 1;
                _fNextPositionOnLine = _fPositionofRight;
                _bLeftSwipe = false;
                _bMoveBack = true;
                // Airborne returns set the lerp flag at once, but flying plays the animation
                // instead. Grounded returns rely on the animation's EventJumpRight or
                // EventJumpLeft to set the flag.
                if (_bMovingUp || triggerJumbSide)
                {
                    if (playerMovement == PlayerMovement.FLYING)
                    {
                        _animator.SetTrigger("FlyRight");
                    }
                    else
                    {
                        _bRightSwipe = true;
                    }
                }
                else
                {
                    if (playerMovement == PlayerMovement.SURFING)
                    {
                        _animator.SetTrigger("SurfRight");
                    }
                    else
                    {
                        _animator.SetTrigger("JumpRight");
                    }
                }
            }

            else if (CURRENT_LINE == -1)
            {
                CURRENT_LINE = 0;
                _fNextPositionOnLine = _fPositionofMiddle;
                _bLeftSwipe = false;
                _bMoveBack = true;
                if (_bMovingUp || triggerJumbSide)
                {
                    if (playerMovement == PlayerMovement.FLYING)
                    {
                        _animator.SetTrigger("FlyRight");
                    }
                    else
                    {
                        _bRightSwipe = true;
                    }
                }
                else
                {
                    if (playerMovement == PlayerMovement.SURFING)
                    {
                        _animator.SetTrigger("SurfRight");
                    }
                    else
                    {
                        _animator.SetTrigger("JumpRight");
                    }
                }
            }
        }
        else
        {
            if (CURRENT_LINE == 0)
            {
                CURRENT_LINE = -1;
                _fNextPositionOnLine = _fPositionofLeft;
                _bRightSwipe = false;
                _bMoveBack = true;
                if (_bMovingUp || triggerJumbSide)
                {
                    if (playerMovement == PlayerMovement.FLYING)
                    {
                        _animator.SetTrigger("FlyLeft");
                    }
                    else
                    {
                        _bLeftSwipe = true;
                    }
                }
                else
                {
                    if (playerMovement == PlayerMovement.SURFING)
                    {
                        _animator.SetTrigger("SurfLeft");
                    }
                    else
                    {
                        _animator.SetTrigger("JumpLeft");
                    }
                }
            }

            else if (CURRENT_LINE == 1)
            {
                CURRENT_LINE = 0;
                _fNextPositionOnLine = _fPositionofMiddle;
                _bRightSwipe = false;
                _bMoveBack = true;
                if (_bMovingUp || triggerJumbSide)
                {
                    if(playerMovement == PlayerMovement.FLYING)
                    {
                        _animator.SetTrigger("FlyLeft");
                    }
                    else
                    {
                        _bLeftSwipe = true;
                    }
                }
                else
                {
                    if (playerMovement == PlayerMovement.SURFING)
                    {
                        _animator.SetTrigger("SurfLeft");
                    }
                    else
                    {
                        _animator.SetTrigger("JumpLeft");
                    }
                }
            }
        }

    }

    /// <summary>
    /// Shows the tutorial arrow matching stages 0 to 3 (right, left, up, down), then starts slow
    /// motion. Other stages get no arrow.
    /// </summary>
    public void SlowDownAnimator()
    {
        if(tutorialStage == 0)
        {
            swipeArrow.GetComponent<Animator>().SetTrigger("Right");
        }
        else if(tutorialStage == 1)
        {
            swipeArrow.GetComponent<Animator>().SetTrigger("Left");
        }
        else if(tutorialStage == 2)
        {
            swipeArrow.GetComponent<Animator>().SetTrigger("Up");
        }
        else if(tutorialStage == 3)
        {
            swipeArrow.GetComponent<Animator>().SetTrigger("Down");
        }

        slowCoroutine = SlowDownCoroutine();
        StartCoroutine(slowCoroutine);
    }

    /// <summary>
    /// Stops the stored slow-down and eases time back to normal.
    /// </summary>
    public void SpeedUpAnimator()
    {
        StopCoroutine(slowCoroutine);
        StartCoroutine(SpeedUpCoroutine());
    }

    IEnumerator SlowDownCoroutine()
    {
        float step = 0;

        // With a 0.02 fixed step, step grows 0.04 per physics step and the time scale falls from 1
        // toward 0.6. It ends after 23 steps and is then pinned at 0.6.
        while (step <= 0.9)
        {
            step += 2 * Time.fixedDeltaTime;
            Time.timeScale = 1 - 0.4f * step;
            yield return new WaitForFixedUpdate();
        }
        Time.timeScale = 0.6f;

    }

    IEnumerator SpeedUpCoroutine()
    {
        float step = 0;


        // It rises at 0.06 per physics step with a 0.02 fixed step, from 0.6 toward 1, and
        // finishes after 16 steps pinned at 1.
        while (step <= 0.9)
        {
            step += 3 * Time.fixedDeltaTime;
            Time.timeScale = 0.6f + 0.4f * step;
            yield return new WaitForFixedUpdate();
        }
        Time.timeScale = 1f;
    }



    #region events

    /// <summary>
    /// Enables forward motion, distance counting and speed-ups in FixedUpdate.
    /// </summary>
    public void EventStartGame()
    {
        playerRunning = true;
    }

    public void EventMoveDroneToHandPos()
    {
        droneMoving.MoveToHandPos();
    }

    public void EventMoveDroneDownToSurf()
    {
        droneMoving.MoveDownToSurf();
    }

    public void EventMoveDroneToSurfPos()
    {
        droneMoving.MoveToSurfPos();
    }

    public void EventCheckIfSurfing()
    {
        if (playerMovement != PlayerMovement.SURFING)
        {
            _animator.SetTrigger("Run");
        }
    }

    /// <summary>
    /// Steps spent at or past the apex of a rise. Six of them switch to jumping down.
    /// </summary>
    int _iMovingUpCounter = 0;

    /// <summary>
    /// Clears the jump and returns to the surf or run state. It is ignored while flying, dead or
    /// destroying.
    /// </summary>
    public void JumpEnded()
    {
        if (playerMovement != PlayerMovement.FLYING && playerState != PlayerState.DEAD && DESTROY_ON == false)
        {
            print("jump ended " + playerMovement);

            _bMovingDown = false;
            _bMovingUp = false;
            _bSwipeUp = false;
            IS_JUMPING = false;
            if (playerState != PlayerState.DEAD)
            {
                if (playerMovement == PlayerMovement.SURFING)
                {
                    EventStartSurfing();
                }
                else
                {
                    EventStartRunning();
                }
            }
        }
    }

    /// <summary>
    /// Puts the drone behind the player and marks the ROLLING state for the surf roll.
    /// </summary>
    public void EventStartRollingOnSurf()
    {
        droneMoving.MoveBehindPlayerWhileRolling();
        playerState = PlayerState.ROLLING;
    }

    /// <summary>
    /// After a surf roll, the drone goes to the leg position if surfing is still on, and to its
    /// normal position otherwise.
    /// </summary>
    public void EventEndRollingOnSurf()
    {
        print("end of rooling on surf");
        if (SURF_ON)
        {
            droneMoving.MoveToLegAfterRoll();
        }
        else
        {
            droneMoving.MoveToDronePos();
        }
        playerState = PlayerState.NONE;
    }

    /// <summary>
    /// Like JumpEnded but without the flying, dead and destroy checks. SLOW_RUN and FLYING leave
    /// the mode unchanged.
    /// </summary>
    public void JumpEndedOnSurf()
    {
        print("jump ended");

        _bMovingDown = false;
        _bMovingUp = false;
        _bSwipeUp = false;
        IS_JUMPING = false;
        if (playerMovement == PlayerMovement.SURFING)
        {
            EventStartSurfing();
        }
        else if (playerMovement == PlayerMovement.RUNNING)
        {
            EventStartRunning();
        }
    }

    public void EventStartSurfing()
    {
        print("startsurfing");
        playerMovement = PlayerMovement.SURFING;
        playerState = PlayerState.NONE;
    }

    /// <summary>
    /// Applies only outside flying and surfing. The drone goes to the magnet or normal position
    /// unless destroy mode controls it.
    /// </summary>
    public void EventStartRunning()
    {
        print("event start runing " + playerState + "   "  + playerMovement);

        if (playerMovement != PlayerMovement.FLYING && playerMovement != PlayerMovement.SURFING)
        {
            playerMovement = PlayerMovement.RUNNING;
            playerState = PlayerState.NONE;
            if (DESTROY_ON == false)
            {
                if (MAGNET_ON)
                {
                    droneMoving.MoveToMagnetPos();
                }
                else
                {
                    droneMoving.MoveToDronePos();
                }
            }
        }
    }

    /// <summary>
    /// A surf jump that starts low (below y -3.5) moves the drone to the surf position.
    /// </summary>
    public void EventStartJumping()
    {
        if(playerMovement == PlayerMovement.SURFING)
        {
            if(transform.position.y < -3.5f)
            {
                print("hej???");
                droneMoving.MoveToSurfPos();
            }
        }
        playerState = PlayerState.JUMPING;
    }

    public void EventStartFalling()
    {
        playerState = PlayerState.FALLING;
    }

    public void EventStumbled()
    {
        playerState = PlayerState.STUMBLED;
    }

    /// <summary>
    /// Starts the lateral lerp to the right and places the drone for the current mode unless
    /// destroying. It is ignored when dead.
    /// </summary>
    public void EventJumpRight()
    {
        if (playerState != PlayerState.DEAD)
        {
            print("jump right");
            _bRightSwipe = true;
            _bLeftSwipe = false;
            if (playerMovement == PlayerMovement.FLYING)
            {
                if (DESTROY_ON == false)
                {
                    droneMoving.MoveToHandPos();
                }
            }
            else if (playerMovement == PlayerMovement.SURFING)
            {
                if (DESTROY_ON == false)
                {
                    droneMoving.MoveToSurfPos();
                }
            }
            else if (playerMovement == PlayerMovement.RUNNING)
            {
                if (DESTROY_ON == false)
                {
                    droneMoving.MoveToDronePos();
                }
            }
            playerState = PlayerState.SWIPING_RIGHT;
        }
    }

    /// <summary>
    /// Mirror of EventJumpRight for the left side.
    /// </summary>
    public void EventJumpLeft()
    {
        if (playerState != PlayerState.DEAD)
        {
            print("jump left");
            _bLeftSwipe = true;
            _bRightSwipe = false;
            if (playerMovement == PlayerMovement.FLYING)
            {
                if (DESTROY_ON == false)
                {
                    droneMoving.MoveToHandPos();
                }
            }
            else if (playerMovement == PlayerMovement.SURFING)
            {
                if (DESTROY_ON == false)
                {
                    droneMoving.MoveToSurfPos();
                }
            }
            else if (playerMovement == PlayerMovement.RUNNING)
            {
                if (DESTROY_ON == false)
                {
                    droneMoving.MoveToDronePos();
                }
            }
            playerState = PlayerState.SWIPING_LEFT;
        }
    }

    /// <summary>
    /// Same as EventJumpRight but without the dead check.
    /// </summary>
    public void EventFlyRight()
    {

        print("fly right " + playerMovement + " state " + playerState);
        _bRightSwipe = true;
        _bLeftSwipe = false;
        if (playerMovement == PlayerMovement.FLYING)
        {
            if (DESTROY_ON == false)
            {
                droneMoving.MoveToHandPos();
            }
        }
        else if (playerMovement == PlayerMovement.SURFING)
        {
            if (DESTROY_ON == false)
            {
                droneMoving.MoveToSurfPos();
            }
        }
        else if (playerMovement == PlayerMovement.RUNNING)
        {
            if (DESTROY_ON == false)
            {
                droneMoving.MoveToDronePos();
            }
        }
        playerState = PlayerState.SWIPING_RIGHT;
    }

    public void EventFlyLeft()
    {
        print("fly left " + playerMovement + " state " + playerState);
        _bLeftSwipe = true;
        _bRightSwipe = false;
        if (playerMovement == PlayerMovement.FLYING)
        {
            if (DESTROY_ON == false)
            {
                droneMoving.MoveToHandPos();
            }
        }
        else if (playerMovement == PlayerMovement.SURFING)
        {
            if (DESTROY_ON == false)
            {
                droneMoving.MoveToSurfPos();
            }
        }
        else if (playerMovement == PlayerMovement.RUNNING)
        {
            if (DESTROY_ON == false)
            {
                droneMoving.MoveToDronePos();
            }
        }
        playerState = PlayerState.SWIPING_LEFT;
    }


    public void EventStartRolling()
    {
        playerState = PlayerState.ROLLING;
    }

    public void EventDie()
    {
        playerState = PlayerState.DEAD;
    }


    /// <summary>
    /// After a stumble, falls if the ground ahead is more than 3.2 below, and otherwise resumes
    /// running. Nothing happens if the probe finds no Walkable ground.
    /// </summary>
    public void EventEndStumble()
    {
        RaycastHit hit;
        if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 15, 1 << LayerMask.NameToLayer("Walkable")))
        {
            if (transform.position.y - (hit.point.y - 0.2f) > 3.2f)
            {
                StartFalling();
            }
            else
            {
                print("end stumble");
                _bSwipeUp = false;
                _animator.SetTrigger("Run");
                EventStartRunning();
            }
        }
    }
    #endregion
    /// <summary>
    /// Reports the lateral lerp direction flag, not the last input.
    /// </summary>
    public bool IsMovingLeft()
    {
        return _bLeftSwipe;
    }
    public bool IsMovingRight()
    {
        return _bRightSwipe;
    }


    /// <summary>
    /// Static and starts true, so deaths use the tutorial respawn until another class sets it to
    /// false.
    /// </summary>
    public static bool TUTORIAL_ON = true;

    #region swiping
    /// <summary>
    /// Swipes are ignored when the player is dead, off the game screen, or before z passes -10.5.
    /// From the start z of -12.93, that means 2.43 units into the run.
    /// </summary>
    public void SwipeManager(SWIPE swipe)
    {
        print(UIController.Instance.currentScreen + "   " + transform.position.z);
        if (playerState == PlayerState.DEAD || UIController.Instance.currentScreen != CurrentScreen.GAME || transform.position.z < -10.5f)
            return;
        if (swipe == SWIPE.LEFT)
        {
            one_click = false;
            print("You swiped left! " + playerMovement + "  " + CURRENT_LINE);
            bool triggerJumbSide = false;

            CAN_HIT_SIDE_WALL = true;
            // step is fixed per swipe from the current fixed delta, and phase restarts, so a new
            // swipe restarts the lerp curve.
            step = speedOfChangingLine * Time.fixedDeltaTime;
            phase = 0;
            RaycastHit hit;
            if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 15, 1 << LayerMask.NameToLayer("Walkable")))
            {
                if (hit.collider.tag == "Ground")
                {
                    // More than 1 unit above Ground counts as airborne here, which is a lower
                    // limit than the 2 used for side-wall bounces.
                    if (transform.position.y - (hit.point.y - 0.2f) > 1)
                    {
                        triggerJumbSide = true;
                    }
                }
            }
            // Left swipes move from lane 0 or 1. At lane -1 no lane changes, though step, phase
            // and the tap state are still reset.
            if (CURRENT_LINE == 0)
            {
                CURRENT_LINE = -1;
                _fNextPositionOnLine = _fPositionofLeft;
                _bRightSwipe = false;
                _bLeftSwipe = true;
                if (playerMovement == PlayerMovement.FLYING)
                {
                    _animator.SetTrigger("FlyLeft");
                }
                else
                {
                    // The lerp flag is already set. The side-jump animation and sound are added
                    // only on the ground when no jump or rise is running.
                    if (triggerJumbSide == false && _bSwipeUp == false && _bMovingUp == false)
                    {
                        if (playerMovement == PlayerMovement.SURFING)
                        {
                            print("tuna som sa dostal");
                            _animator.SetTrigger("SurfLeft");
                        }
                        else
                        {
                            AudioController.Instance.PlayJumpToSide();
                            _animator.SetTrigger("JumpLeft");
                        }
                    }
                }
            }

            else if (CURRENT_LINE == 1)
            {
                CURRENT_LINE = 0;
                _fNextPositionOnLine = _fPositionofMiddle;
                _bRightSwipe = false;
                _bLeftSwipe = true;
                if (playerMovement == PlayerMovement.FLYING)
                {
                    _animator.SetTrigger("FlyLeft");
                }
                else
                {
                    if (triggerJumbSide == false && _bSwipeUp == false && _bMovingUp == false)
                    {
                        if (playerMovement == PlayerMovement.SURFING)
                        {
                            print("tuna som sa dostal");
                            _animator.SetTrigger("SurfLeft");
                        }
                        else
                        {
                            AudioController.Instance.PlayJumpToSide();
                            _animator.SetTrigger("JumpLeft");
                        }
                    }
                }
            }
        }

        if (swipe == SWIPE.RIGHT)
        {
            one_click = false;
            print("You swiped right! " + playerMovement);
            CAN_HIT_SIDE_WALL = true;
            bool triggerJumbSide = false;
            step = speedOfChangingLine * Time.fixedDeltaTime;
            phase = 0;
            RaycastHit hit;
            if (Physics.Raycast(raycastingPosition.position, Vector3.down, out hit, 15, 1 << LayerMask.NameToLayer("Walkable")))
            {
                print(transform.position.y - (hit.point.y - 0.2f) + " moja " + transform.position.y + " zem " + hit.point.y);
                if (hit.collider.tag == "Ground")
                {
                    if (transform.position.y - (hit.point.y - 0.2f) > 1)
                    {
                        triggerJumbSide = true;
                    }
                }
            }
            if (CURRENT_LINE == 0)
            {
                // Right swipes move from lane 0 or -1. At lane 1 no lane changes.
                CURRENT_LINE = 1;
                _fNextPositionOnLine = _fPositionofRight;
                _bLeftSwipe = false;
                _bRightSwipe = true;
                if (playerMovement == PlayerMovement.FLYING)
                {
                    _animator.SetTrigger("FlyRight");
                }
                else
                {
                    if (triggerJumbSide == false && _bSwipeUp == false && _bMovingUp == false)
                    {
                        if (playerMovement == PlayerMovement.SURFING)
                        {
                            print("tuna som sa dostal");
                            _animator.SetTrigger("SurfRight");
                        }
                        else
                        {
                            AudioController.Instance.PlayJumpToSide();
                            _animator.SetTrigger("JumpRight");
                        }
                    }
                }
            }

            else if (CURRENT_LINE == -1)
            {
                CURRENT_LINE = 0;
                _fNextPositionOnLine = _fPositionofMiddle;
                _bLeftSwipe = false;
                _bRightSwipe = true;
                if (playerMovement == PlayerMovement.FLYING)
                {
                    _animator.SetTrigger("FlyRight");
                }
                else
                {
                    if (triggerJumbSide == false && _bSwipeUp == false && _bMovingUp == false)
                    {
                        if (playerMovement == PlayerMovement.SURFING)
                        {
                            print("tuna som sa dostal");
                            _animator.SetTrigger("SurfRight");
                        }
                        else
                        {
                            AudioController.Instance.PlayJumpToSide();
                            _animator.SetTrigger("JumpRight");
                        }
                    }
                }
            }
        }

        if (swipe == SWIPE.DOWN)
        {
            one_click = false;
            print("You swiped down! " + playerMovement);
            // Swiping down slides or roll-drops, except while flying or destroying.
            if (playerMovement != PlayerMovement.FLYING && DESTROY_ON == false)
            {
                StartSliding();
            }
        }

        if (swipe == SWIPE.UP)
        {
            one_click = false;
            print("You swiped up!");
            // Swiping up jumps, except while flying or destroying. StartJumping may still refuse
            // it.
            if (playerMovement != PlayerMovement.FLYING && DESTROY_ON == false)
            {
                StartJumping();
            }
        }
    }
    #endregion

}

/// <summary>
/// Action states written mostly by the Event methods. DEAD blocks swipes, jumps and the ground
/// snap.
/// </summary>
public enum PlayerState { NONE, JUMPING, FALLING, ROLLING, SWIPING_LEFT, SWIPING_RIGHT, STUMBLED, DEAD }

/// <summary>
/// Movement mode. SLOW_RUN is accepted by StartSurfing like RUNNING but is never assigned in this
/// class.
/// </summary>
public enum PlayerMovement { RUNNING, SLOW_RUN, FLYING, SURFING }

/// <summary>
/// The only value, NONE, is what every reset assigns.
/// </summary>
public enum PlayerAbility { NONE }

/// <summary>
/// The four abilities GetRandomAbility draws from, in the order of its switch cases.
/// </summary>
public enum NextAbility { SURF, FLY, MAGNET, DESTROY }
