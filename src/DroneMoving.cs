/*
 * Drives a drone object through movement modes, one boolean flag each, which FixedUpdate checks
 * every physics tick in a fixed priority order. The public Move methods choose a mode by setting
 * its flag, clearing the others, resetting the interpolation value t and firing animator triggers.
 * Several modes end by parenting the drone under the hand or leg transform at fixed local offsets.
 * Start subscribes to GameController's static restart and play delegates: restart resets the drone
 * and parks it at its menu pose, and play releases it to follow transformForDrone. A destroying
 * mode fires pooled shots on a timer, and the hit-recovery coroutine holds those shots back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneMoving : MonoBehaviour
{
    /// <summary>
    /// Anchor that the follow, destroying, surf and behind-player modes track; its z sets the
    /// drone's z offset.
    /// </summary>
    public Transform transformForDrone;
    public Transform positionOfHand;
    public Transform positionOfLeg;
    /// <summary>
    /// Every animator in this array gets the same trigger on each mode change.
    /// </summary>
    public Animator[] animator;
    public float speedOfDrone;

    [Header("Particles")]
    public GameObject magnetParticles;
    public ParticleSystem trailParticles;
    private bool _bMoveToHandPos;
    private bool _bMoveToDronePos;
    private bool _bMoveToMagnetPos;
    private bool _bMoveDownToSurf;
    private bool _bMoveToSurfPos;
    private bool _bMoveBehindPlayer;
    private bool _bMoveToLegAfterRoll;
    private bool _bRunAway;
    /// <summary>
    /// Per-tick increase of t, fixed when a mode starts from speedOfMoving and the fixed timestep;
    /// with the default 0.02 s it is 3.5 × 0.02 = 0.07.
    /// </summary>
    private float step;
    float speedOfMoving = 3.5f;
    /// <summary>
    /// Interpolation factor for the t-driven modes; each tick lerps from the current position, so
    /// the drone closes a growing share of the remaining gap, and Lerp clamps t at 1.
    /// </summary>
    private float t;
    private bool _bDestroying;
    private float _fMovingSpeed;
    /// <summary>
    /// Scale captured in Start, before any reparenting.
    /// </summary>
    private Vector3 starterScale;

    /// <summary>
    /// True for two seconds after a hit; it stops firing in destroying mode.
    /// </summary>
    private bool _bDroneHit;

	/// <summary>
	/// While true FixedUpdate does nothing, which leaves the drone at the pose set by
	/// StarterDronePos.
	/// </summary>
	private bool _bDroneInMenu;

    void Start () {
        _bMoveToMagnetPos = true;
        starterScale = transform.localScale;
        // Subscription order matters: on restart ResetDronePosition runs first, then
        // StarterDronePos overrides its position and puts it back into menu mode.
        GameController.RESTART_GAME_DELEGATE += ResetDronePosition;
		GameController.RESTART_GAME_DELEGATE += StarterDronePos;
		GameController.PLAY_GAME_DELEGATE += PlayGame;
		StarterDronePos();
    }

	/// <summary>
	/// Seconds since the last shot in destroying mode; it keeps counting while a hit blocks firing,
	/// so a shot fires on the first tick after recovery.
	/// </summary>
	float counter;

    /// <summary>
    /// Only the first true flag in this chain acts each tick, so the order is the priority: menu,
    /// destroying, run away, hand, drone follow, magnet follow, down to surf, surf, behind player,
    /// leg after roll.
    /// </summary>
    void FixedUpdate ()
    {
		if(_bDroneInMenu)
			return;

        if(_bDestroying)
        {
			counter += Time.fixedDeltaTime;
			// A shot fires every 0.7 s; counter resets only when a shot is actually spawned.
			if(counter >= 0.7f && !_bDroneHit)
			{
				GameObject shot = SpawningController.Instance.GetNextShot();
				AudioController.Instance.PlayShot();
				
				// The shot spawns 3 units ahead of the drone on z.
				shot.transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+3);
				shot.SetActive(true);
				counter = 0f;
			}
            // Time.deltaTime inside FixedUpdate returns the fixed timestep, so at the default step
            // each tick closes 3 × 0.02 = 6% of the gap to a point 0.6 left of and 5 behind the
            // anchor, at height 4.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transformForDrone.position.x  - 0.6f, 4f,transformForDrone.position.z-5),Time.deltaTime * 3f);
			// Applied after the lerp, this pushes the drone along its negative forward by
			// _fMovingSpeed every tick, not scaled by time.
			transform.Translate(transform.forward * -_fMovingSpeed);
        }
        else if(_bRunAway)
        {
            // Translate uses local space by default, so the drone drifts along its local x and y
            // at 6 × √2 ≈ 8.5 units per second until reset.
            transform.Translate(new Vector3(1f,1f,0f) * Time.deltaTime * 6f);
        }
        else if(_bMoveToHandPos)
        {
            // At step 0.07 the drone covers 7%, then 14%, of the remaining gap, and t passes 0.9
            // on the 13th tick (13 × 0.07 = 0.91).
            t += step;
            transform.position = Vector3.Lerp(transform.position, positionOfHand.position,t);

            if(t >= 0.9f)
            {
                _bMoveToHandPos = false;
                // Once close enough the drone snaps to a fixed local pose under the hand and then
                // moves with it; the -1 z scale mirrors it.
                transform.parent = positionOfHand;
                transform.localPosition = new Vector3(-0.3f,0.1569981f,-0.02700358f);
                transform.localScale = new Vector3(1f,1f,-1f);
                transform.localRotation = Quaternion.Euler(new Vector3(-1.812f,-94.634f,22.157f));
            }
        }
        else if(_bMoveToDronePos)
        {
            // x and y ease toward the anchor, while the next line hard-sets z to 5 behind it and
            // discards the lerped z.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transformForDrone.position.x,transformForDrone.position.y,transform.position.z),Time.deltaTime * 5f);
            transform.position = new Vector3(transform.position.x,transform.position.y,transformForDrone.position.z - 5f);
            transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(0f,-90f,0f),Time.deltaTime * 5f);
        }
        else if(_bMoveToMagnetPos)
        {
            // Same motion as the drone-follow branch; it runs only when the hand and drone-follow
            // flags are false.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transformForDrone.position.x,transformForDrone.position.y,transform.position.z),Time.deltaTime * 5f);
            transform.position = new Vector3(transform.position.x,transform.position.y,transformForDrone.position.z - 5f);
            transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(0f,-90f,0f),Time.deltaTime * 5f);
        }
		else if(_bMoveDownToSurf)
		{
			t += step;
			// There is no snap here: t passes 1 after about 15 ticks at step 0.07, and Lerp then
			// pins the drone 2 ahead of the anchor at y -6.5, tracking the anchor's x and z.
			transform.position = Vector3.Lerp(transform.position, new Vector3(transformForDrone.position.x,-6.5f,transformForDrone.position.z + 2),t);
		}
        else if(_bMoveToSurfPos)
        {
             // Starts from t 0.2, set by MoveToSurfPos, and adds 0.14 per tick at the default
             // step, so the snap comes after five or six ticks; y stays at -4.4 while x and z
             // track the leg.
             t += step * 2;
            transform.position = Vector3.Lerp(transform.position, new Vector3(positionOfLeg.position.x,-4.4f,positionOfLeg.position.z),t);

            if(t >= 0.9f)
            {
                _bMoveToSurfPos = false;
                // Parented under the leg with the same local pose that MoveToLegAfterRoll eases
                // back to.
                transform.parent = positionOfLeg;
                transform.localScale = new Vector3(1f,1f,-1f);
                transform.localRotation = Quaternion.Euler(new Vector3(1.01f,-271.484f,-234.282f));
                transform.localPosition = new Vector3(0.068f,0.187f,-0.25f);
            }
        }
        else if(_bMoveBehindPlayer)
        {
            // At the default step t rises only 0.014 per tick, so the drone takes about 72 ticks
            // (about 1.4 s) to settle behind and below the anchor; its rotation eases toward -90
            // yaw with the same t.
            t += step * 0.2f;
            transform.position = Vector3.Lerp(transform.position, new Vector3(transformForDrone.position.x -1.3f, -7.2f,transformForDrone.position.z+0.5f),t);
            transform.localRotation = Quaternion.Lerp (transform.localRotation, Quaternion.Euler(new Vector3(0f, -90f, 0f)), t);
        }
        else if(_bMoveToLegAfterRoll)
        {
            // Works in local space because MoveToLegAfterRoll has already parented the drone to
            // the leg; t goes 0.35, 0.70, 1.05, so the pose snaps on the third tick.
            t += step*5;
             transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0.068f,0.187f,-0.25f),t);

            if(t >= 0.9f)
            {
                _bMoveToLegAfterRoll = false;
                transform.localScale = new Vector3(1f,1f,-1f);
                transform.localRotation = Quaternion.Euler(new Vector3(1.01f,-271.484f,-234.282f));
                transform.localPosition = new Vector3(0.068f,0.187f,-0.25f);
            }
        }
    }

    /// <summary>
    /// step is computed here from the fixed timestep of the moment. _bRunAway and _bDestroying are
    /// left as they are and still take precedence in FixedUpdate.
    /// </summary>
    public void MoveToHandPos()
    {
        step = speedOfMoving * Time.fixedDeltaTime;

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Fly");
        }

        t = 0f;
        _bMoveToHandPos = true;
         _bMoveToDronePos = false;
        _bMoveToSurfPos = false;
        _bMoveDownToSurf = false;
        _bMoveToLegAfterRoll = false;
        _bMoveBehindPlayer = false;
    }

	/// <summary>
	/// Leaves _bMoveToMagnetPos as it is; that flag sits above this mode in FixedUpdate's chain, so
	/// this mode runs only once MoveToDronePos has cleared it.
	/// </summary>
	public void MoveDownToSurf()
    {
        print("move down surf pos");
        step = speedOfMoving * Time.fixedDeltaTime;

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Fly");
        }

        t = 0f;
        _bMoveToHandPos = false;
        _bMoveToDronePos = false;
        _bMoveToSurfPos = false;
        _bMoveDownToSurf = true;
        _bMoveToLegAfterRoll = false;
        _bMoveBehindPlayer = false;
    }

    public void MoveToSurfPos()
    {
        print("move surfing pos");
        step = speedOfMoving * Time.fixedDeltaTime;

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Fly");
        }

        // Starts at 0.2 rather than 0, so the first tick already closes 34% of the gap (0.2 +
        // 0.14).
        t = 0.2f;
        _bMoveToHandPos = false;
        _bMoveToDronePos = false;
        _bMoveToSurfPos = true;
        _bMoveDownToSurf = false;
        _bMoveBehindPlayer = false;
        _bMoveToLegAfterRoll = false;
    }

    public void MoveToLegAfterRoll()
    {
        print("move to left while rolling pos");
        step = speedOfMoving * Time.fixedDeltaTime;

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Fly");
        }

        t = 0f;
        // Parenting happens here rather than at the snap, because the FixedUpdate branch lerps
        // localPosition relative to the leg.
        transform.parent = positionOfLeg;
        _bMoveToHandPos = false;
        _bMoveToDronePos = false;
        _bMoveToSurfPos = false;
        _bMoveDownToSurf = false;
        _bMoveBehindPlayer = false;
        _bMoveToLegAfterRoll = true;
    }

     public void MoveBehindPlayerWhileRolling()
    {
        print("move behind while rolling pos");
        step = speedOfMoving * Time.fixedDeltaTime;

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Fly");
        }

        t = 0f;
        _bMoveToHandPos = false;
        _bMoveToDronePos = false;
        _bMoveToSurfPos = false;
        _bMoveDownToSurf = false;
        _bMoveBehindPlayer = true;
        _bMoveToLegAfterRoll = false;
        // Unparented so that the world-space lerp in FixedUpdate isn't moved by the hand or leg,
        // and so that localRotation equals world rotation.
        transform.parent = null;
        transform.localScale = new Vector3(1f,1f,-1f);
    }

    public void MoveToDronePos()
    {
        print("-----------move to drone pos---------------------------");
        transform.localScale= starterScale;

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Idle");
        }

        // Unlike the Move methods above, this one also clears _bMoveToMagnetPos and _bDestroying,
        // so the drone-follow branch can run; _bRunAway is still left set.
        _bMoveToHandPos = false;
        _bMoveToDronePos = true;
        _bMoveToSurfPos = false;
        _bMoveDownToSurf = false;
        _bMoveToLegAfterRoll = false;
        _bMoveBehindPlayer = false;
         _bMoveToMagnetPos = false;
        _bDestroying = false;
        transform.parent = null;
        transform.localScale = new Vector3(1f,1f,-1f);
    }

    /// <summary>
    /// Same as MoveToDronePos but selects the magnet-follow branch, which moves in the same way.
    /// </summary>
    public void MoveToMagnetPos()
    {
        print("--------------move to magnet pos------------------------");
        transform.localScale= starterScale;

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Idle");
        }

        _bMoveToHandPos = false;
        _bMoveToDronePos = false;
        _bMoveToMagnetPos = true;
        _bMoveToSurfPos = false;
        _bMoveDownToSurf = false;
        _bMoveToLegAfterRoll = false;
        _bMoveBehindPlayer = false;
        _bDestroying = false;
        transform.parent = null;
        transform.localScale = new Vector3(1f,1f,-1f);
    }

    /// <summary>
    /// Restart path: clears the hit, destroying and run-away flags, teleports to the anchor, then
    /// hands off to MoveToDronePos; StarterDronePos, subscribed after this, then overrides the
    /// position.
    /// </summary>
    public void ResetDronePosition()
    {
		print("reset drone pos");
		_bDroneHit = false;
        _bDestroying = false;
        _bRunAway = false;
        transform.position = transformForDrone.position;
		MoveToDronePos();
    }

    /// <summary>
    /// Resetting counter means the first shot comes 0.7 s after this call.
    /// </summary>
    public void StartDestroying(float speed)
    {
		counter = 0f;
        _bDestroying = true;
        _fMovingSpeed = speed;
		transform.rotation = Quaternion.Euler(new Vector3(0f,-90f,0f));
    }

    /// <summary>
    /// Clears only _bDestroying and sets the follow flag; all other flags keep their values.
    /// </summary>
    public void StopDestroying(float speed)
    {
        _bDestroying = false;
        _fMovingSpeed = speed;
         _bMoveToDronePos = true;
		 transform.rotation = Quaternion.Euler(new Vector3(0f,-90f,0f));
    }

    public void RunAway()
    {
        // Nothing here clears it; only ResetDronePosition does, and it outranks every mode except
        // destroying.
        _bRunAway = true;
    }

	/// <summary>
	/// Menu pose: unparented, at a fixed world position and rotation, with FixedUpdate frozen until
	/// PlayGame.
	/// </summary>
	public void StarterDronePos()
	{
		print("ta co");
		transform.parent = null;
		transform.position = new Vector3(0.6f,-5.41f,-12.1f);
		transform.localRotation = Quaternion.Euler(0f,80f,-6.66f);
		_bDroneInMenu = true;
	}

	/// <summary>
	/// GameController.PlayGame runs the restart delegate before this one, so the drone goes from
	/// menu pose straight to following the anchor.
	/// </summary>
	public void PlayGame()
	{
		_bDroneInMenu = false;
		MoveToDronePos();
	}

    public void HitPoliceDrone()
    {
		EZCameraShake.CameraShaker.Instance.ShakeOnce(4f,1f,0.1f,0.1f);
        // Each call starts its own coroutine, so with overlapping hits _bDroneHit goes false two
        // seconds after the earliest one.
        StartCoroutine(RecoverAfterHit());
    }

    IEnumerator RecoverAfterHit()
    {
        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Hit");
        }

        _bDroneHit = true;
        // WaitForSeconds uses scaled time, so changing Time.timeScale also stretches or shrinks
        // the recovery.
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < animator.Length; i++)
        {
            animator[i].SetTrigger("Idle");
        }
        _bDroneHit = false;
    }
}
