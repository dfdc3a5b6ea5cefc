/*
 * Reacts to every trigger the runner's collider enters, choosing by the other collider's tag what
 * to tell PlayerController, SpawningController, MissionsController and UIController, and which
 * static flags to set. The tag is tested in four separate chains: obstacles, pickups and camera
 * markers; the end-of-pattern marker; pattern spawning; and flying, destroying, mission and
 * tutorial markers. So a tag can run at most one branch in each chain. Static flags such as
 * IS_IN_NABEH and CAN_HIT_SIDE_WALL are shared with PlayerController, and OnTriggerExit clears
 * what the Nabeh branch sets. Sections despawned during the tutorial are held in a list until the
 * last checkpoint hides them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerScript : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the scene; nearly every branch below reads its state or calls into it.
    /// </summary>
    public PlayerController _playerController;
    /// <summary>
    /// The obstacle or side wall touched last; the Wall branch compares against it so a swipe into
    /// the same obstacle again does not kill.
    /// </summary>
    private GameObject _lastHitGO;

    /// <summary>
    /// Counts every trigger entry for this component; it only appears in log messages, to order
    /// events.
    /// </summary>
    private int poradie;

    /// <summary>
    /// Parents of Despawn triggers passed while the tutorial runs; they stay active until
    /// CheckPoint4 deactivates them all.
    /// </summary>
    List<GameObject> objectsToDestroyWhenTutorialEnds = new List<GameObject>();

    private void OnTriggerEnter(Collider other)
    {
        poradie++;
        if (other.tag == "SpawnNext")
        {
            // A parent whose name contains "Tunel" passes true as the third argument; other
            // parents pass false.
            if (other.transform.parent.name.Contains("Tunel"))
            {
                SpawningController.Instance.SpawnNextPlatform(other.transform.parent.position, 1, true);
            }
            else
            {
                SpawningController.Instance.SpawnNextPlatform(other.transform.parent.position, 1, false);
            }

            // The trigger is switched off so it cannot request a second platform.
            other.gameObject.SetActive(false);
        }
        else if (other.tag == "SpawnNextTunel")
        {
            // Unlike SpawnNext, this passes 2 and leaves the trigger active, so entering it again
            // requests another platform.
            SpawningController.Instance.SpawnNextPlatform(other.transform.parent.position, 2, true);
        }
        else if (other.tag == "Despawn")
        {
            // Outside the tutorial the passed section is hidden at once; during it the section is
            // kept and queued for CheckPoint4.
            if (!PlayerController.TUTORIAL_ON)
            {
                other.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                objectsToDestroyWhenTutorialEnds.Add(other.transform.parent.gameObject);
            }


        }
        else if (other.tag == "Wall")
        {
            // Walls are ignored while DESTROY_ON is set, while flying, or when canDie is false.
            if (!PlayerController.DESTROY_ON && _playerController.canDie && _playerController.playerMovement != PlayerMovement.FLYING)
            {

                print(_playerController.IsInAir + "   " + _playerController.IsUpWhenJumpStarted);

                // A hit while airborne, on a jump that started from above, only makes the runner
                // stumble.
                if (_playerController.IsInAir && _playerController.IsUpWhenJumpStarted)
                {
                    _playerController.Stumble(true);
                }
                else
                {
                    print("triggol som " + other.tag + " current player state " + _playerController.playerState + "  left "  + _playerController.IsMovingLeft() +"  right "  + _playerController.IsMovingRight());

                    // Requires an ObstacleScript on the wall or one of its parents; without one
                    // this line throws.
                    GameObject currentGO = other.transform.GetComponentInParent<ObstacleScript>().gameObject;
                    // The runner dies unless it is swiping left or right into the same obstacle
                    // recorded by the previous hit; in that one case only the static flag is
                    // cleared.
                    if ((_playerController.playerState != PlayerState.SWIPING_LEFT &&
                         _playerController.playerState != PlayerState.SWIPING_RIGHT) ||
                        _lastHitGO != currentGO)
                    {
                        _playerController.PlayerDie(true);
                    }
                    else
                    {
                        CAN_COLLIDE_SIDE_WALL = false;
                    }

                    // Recorded after the check so the next hit is compared with this one.
                    _lastHitGO = currentGO;
                }
            }
        }
        else if (other.tag == "TowerWall")
        {
            print("htivol som tower wall");
            // TowerWall ignores DESTROY_ON and flying; only canDie prevents the death.
            if (_playerController.canDie)
            {
                AudioController.Instance.PlayPlayerHit();
            _playerController.PlayerDie(true);
            }
            
        }
        else if (other.tag == "LeftWall")
        {
            // A left wall bounces the runner when it moves right into the wall, or, when not, only
            // while inside a Nabeh zone.
            if (_playerController.IsMovingRight())
            {

                if (!PlayerController.DESTROY_ON && _playerController.playerMovement != PlayerMovement.FLYING)
                {
                    print("ta co left");
                    // CAN_HIT_SIDE_WALL allows one bounce until something else sets it true again,
                    // so overlapping triggers do not repeat the sound and bounce.
                    if (PlayerController.CAN_HIT_SIDE_WALL)
                    {
                        AudioController.Instance.PlayPlayerHit();
                        _playerController.PlayerHitSideWall();
                        PlayerController.CAN_HIT_SIDE_WALL = false;
                    }

                    _lastHitGO = other.gameObject;

                }
            }
            else
            {
                print("som v nabehu " + PlayerController.IS_IN_NABEH);

                // IS_IN_NABEH is true only between entering and leaving a Nabeh trigger; the Nabeh
                // branch sets it and OnTriggerExit clears it.
                if (PlayerController.IS_IN_NABEH && !PlayerController.DESTROY_ON && _playerController.playerMovement != PlayerMovement.FLYING)
                {
                    print("ta co left");
                    if (PlayerController.CAN_HIT_SIDE_WALL)
                    {
                        AudioController.Instance.PlayPlayerHit();
                        _playerController.PlayerHitSideWall();
                        PlayerController.CAN_HIT_SIDE_WALL = false;
                    }

                    _lastHitGO = other.gameObject;

                }
            }
        }
        else if (other.tag == "RightWall")
        {
            // Mirrors LeftWall: bounces when moving left into the wall, or, otherwise, inside a
            // Nabeh zone.
            if (_playerController.IsMovingLeft())
            {
                if (!PlayerController.DESTROY_ON && _playerController.playerMovement != PlayerMovement.FLYING)
                {
                    print("triggol som " + other.tag + " current player state " + _playerController.playerState + "  left " + _playerController.IsMovingLeft() + "  right " + _playerController.IsMovingRight());

                    if (PlayerController.CAN_HIT_SIDE_WALL)
                    {
                        print("odrazam sa");
                        AudioController.Instance.PlayPlayerHit();
                        _playerController.PlayerHitSideWall();
                        PlayerController.CAN_HIT_SIDE_WALL = false;
                    }

                    _lastHitGO = other.gameObject;

                }
            }
            else
            {
                print("som v nabehu " + PlayerController.IS_IN_NABEH);

                if (PlayerController.IS_IN_NABEH && !PlayerController.DESTROY_ON && _playerController.playerMovement != PlayerMovement.FLYING)
                {
                    if (PlayerController.CAN_HIT_SIDE_WALL)
                    {
                        AudioController.Instance.PlayPlayerHit();
                        print("odrazam sa");
                        _playerController.PlayerHitSideWall();
                        PlayerController.CAN_HIT_SIDE_WALL = false;
                    }

                    _lastHitGO = other.gameObject;

                }
            }
        }
        else if (other.tag == "Jump")
        {
            if (!PlayerController.DESTROY_ON && _playerController.playerMovement != PlayerMovement.FLYING)
            {
                // Landing or falling onto a Jump obstacle stumbles; otherwise the runner survives
                // only in JUMPING or FALLING.
                if (_playerController.IsMovingOrFallingDown)
                {
                    _playerController.Stumble(true);
                }
                else if (_playerController.playerState != PlayerState.JUMPING
                         && _playerController.playerState != PlayerState.FALLING)
                {
                    _playerController.PlayerDie(true);
                }
            }
        }
        else if (other.tag == "Roll")
        {
            if (!PlayerController.DESTROY_ON && _playerController.playerMovement != PlayerMovement.FLYING)
            {
                // An airborne hit from a jump that started above stumbles; any other state but
                // ROLLING is fatal.
                if (_playerController.IsInAir && _playerController.IsUpWhenJumpStarted)
                {
                    _playerController.Stumble(true);
                }
                else if (_playerController.playerState != PlayerState.ROLLING)
                {
                    _playerController.PlayerDie(true);
                }
            }
        }
        else if (other.tag == "RollOrJump")
        {
            if (!PlayerController.DESTROY_ON && _playerController.playerMovement != PlayerMovement.FLYING)
            {
                // Accepts jumping, rolling or falling; landing onto the obstacle only stumbles.
                if (_playerController.IsMovingOrFallingDown)
                {
                    _playerController.Stumble(true);
                }
                else if (_playerController.playerState != PlayerState.JUMPING
                         && _playerController.playerState != PlayerState.ROLLING &&
                         _playerController.playerState != PlayerState.FALLING)
                {
                    _playerController.PlayerDie(true);
                }
            }
        }
        else if (other.tag == "Fly")
        {
            // Each pickup is taken off its pattern's listOfAttachedCoins before it is hidden; the
            // pickup needs a PatternObstacleController above it or this throws.
            other.GetComponentInParent<PatternObstacleController>().listOfAttachedCoins
                .Remove(other.gameObject);
            other.gameObject.SetActive(false);
            _playerController.StartFlying();
        }
        else if (other.tag == "Surfing")
        {
            // The Surfing trigger stays active, so entering it again calls StartSurfing again.
            _playerController.StartSurfing();
        }
        else if (other.tag == "Coin")
        {
            other.GetComponentInParent<PatternObstacleController>().listOfAttachedCoins
                .Remove(other.gameObject);
            other.gameObject.SetActive(false);
            _playerController.coinsCollectingParticle.Play();


            // The COINS mission counts collected coins, one per coin.
            if (MissionsController.CURRENT_MISSION == MissionsController.COINS)
            {
                MissionsController.CURRENT_PROGRESS++;
            }
            
            UIController.Instance.AddCoins(1);
        }
        else if (other.tag == "Magnet")
        {
            other.GetComponentInParent<PatternObstacleController>().listOfAttachedCoins
                .Remove(other.gameObject);
            _playerController.MagnetCollected();
            other.gameObject.SetActive(false);
        }
        else if (other.tag == "Multiplier")
        {
            // A Multiplier is only removed from the list and hidden here.
            other.GetComponentInParent<PatternObstacleController>().listOfAttachedCoins
                .Remove(other.gameObject);
            

            other.gameObject.SetActive(false);
        }
        else if (other.tag == "Battery")
        {
            print("zobral som baterku");
            other.GetComponentInParent<PatternObstacleController>().listOfAttachedCoins
                .Remove(other.gameObject);
            

            other.gameObject.SetActive(false);
            _playerController.AddBatteryPart();
        }
        else if (other.tag == "CameraDown")
        {
            print("Camera down " + poradie);
            // A static flag shared with the camera script; whichever of CameraDown or CameraUp was
            // entered last decides it.
            CameraFollowScript.IS_DOWN = true;
        }
        else if (other.tag == "CameraUp")
        {
            print("Camera up " + poradie);
            CameraFollowScript.IS_DOWN = false;
        }

        // Separate from the chain above, so this tag is checked whatever matched there.
        if (other.tag == "EndOfPattern")
        {
            Debug.Log(other.transform.parent.gameObject.name + " destroy   +   poradie  " + poradie);
            // Deactivates the whole pattern the marker belongs to.
            other.transform.parent.gameObject.SetActive(false);
        }

        if (other.tag == "StartOfPattern")
        {
            // Pattern requests stop while DESTROY_ON is set, except for SpawnPatternInDestroying
            // below.
            if (!PlayerController.DESTROY_ON)
            {
                print("trigger start of pattern  " + other.transform.parent.gameObject.name +  " + poraide  a syvenor nebav chuja " + poradie);
                // Passes the pattern's length with false, while the other branches pass an
                // absolute z with true; every call also passes the runner's current z.
                SpawningController.Instance.SpawnNextPattern(
                    other.GetComponentInParent<PatternObstacleController>().lengthOfPattern, false, _playerController.transform.position.z);
            }

        }
        else if (other.tag == "SpawnPatternInPlatform")
        {
            if (!PlayerController.DESTROY_ON)
            {
                print("spawn pattern in platform  " + other.transform.parent.gameObject.name + " + poradie  " + poradie);
                SpawningController.Instance.SpawnNextPattern(other.transform.parent.position.z, true, _playerController.transform.position.z);
            }
        }
        else if (other.tag == "SpawnPatternInDestroying")
        {
            print("spawnujem dakde daleko v zadu pattern kvoli destroyingu" + (other.transform.parent.position.z + 450f));
            // Spawns 450 units past the marker's parent, so a parent at z 1000 spawns at z 1450;
            // this runs even while DESTROY_ON is set.
            SpawningController.Instance.SpawnNextPattern(other.transform.parent.position.z + 450f, true, _playerController.transform.position.z);
        }
        else if (other.tag == "StartOfPatternInTunel")
        {
            if (!PlayerController.DESTROY_ON)
            {
                print("este toto  + poradie  " + poradie);
                // The next pattern starts where this tunnel pattern ends, at parent z plus
                // lengthOfPattern; for example 200 + 60 gives 260.
                SpawningController.Instance.SpawnNextPattern(
                    other.transform.parent.position.z +
                    other.GetComponentInParent<PatternObstacleController>().lengthOfPattern, true, _playerController.transform.position.z);
            }
        }
        else if (other.tag == "ChangeEndPosition")
        {
            SpawningController.Instance.ChangeEndOfLastInTunel();
        }


        // Third chain, again independent of the ones above.
        if (other.tag == "EndOfFlying")
        {
            _playerController.EndOfFlying();
            // The marker's parent is switched off so it cannot fire twice.
            other.transform.parent.gameObject.SetActive(false);
        }
        else if (other.tag == "EndOfDestroying")
        {
            print("end of destroying");
            _playerController.StopDestroying();
            other.transform.parent.gameObject.SetActive(false);
        }
        else if (other.tag == "Nabeh")
        {
            // Enables side-wall bounces in the else branches of LeftWall and RightWall until
            // OnTriggerExit clears it.
            PlayerController.IS_IN_NABEH = true;
        }
        else if (other.tag == "JumpChecker")
        {
            // JUMP_OVER counts checkers passed while JUMPING; SLIDE_UNDER counts those passed while
            // ROLLING.
            if (MissionsController.CURRENT_MISSION == MissionsController.JUMP_OVER && _playerController.playerState == PlayerState.JUMPING)
            {
                MissionsController.CURRENT_PROGRESS++;
            }
        }
        else if (other.tag == "SlideChecker")
        {
            if (MissionsController.CURRENT_MISSION == MissionsController.SLIDE_UNDER && _playerController.playerState == PlayerState.ROLLING)
            {
                MissionsController.CURRENT_PROGRESS++;
            }
        }
        else if (other.tag == "JumpOrSlideChecker")
        {
            // One checker serves either mission; only the active mission number can count.
            if (MissionsController.CURRENT_MISSION == MissionsController.JUMP_OVER && _playerController.playerState == PlayerState.JUMPING)
            {
                MissionsController.CURRENT_PROGRESS++;
            }
            else if (MissionsController.CURRENT_MISSION == MissionsController.SLIDE_UNDER && _playerController.playerState == PlayerState.ROLLING)
            {
                MissionsController.CURRENT_PROGRESS++;
            }

        } else if (other.tag == "CheckPoint1")
        {
            // The respawn point is 2 units past the checkpoint, at x 3 here and x 0 for the later
            // ones; a checkpoint at z 150 gives (3, 0, 152). Each checkpoint also restores the
            // animator speed that TutorialSwipe lowered and records the stage.
            _playerController.positionForRespawnInTutorial =
                new Vector3(3f, 0f, other.transform.position.z + 2f);
            _playerController.SpeedUpAnimator();
            _playerController.tutorialStage = 1;
        }
        else if (other.tag == "CheckPoint2")
        {
            _playerController.positionForRespawnInTutorial =
                new Vector3(0f, 0f, other.transform.position.z + 2f);
            _playerController.SpeedUpAnimator();
            _playerController.tutorialStage = 2;
        }
        else if (other.tag == "CheckPoint3")
        {
            _playerController.positionForRespawnInTutorial =
                new Vector3(0f, 0f, other.transform.position.z + 2f);
            _playerController.SpeedUpAnimator();
            _playerController.tutorialStage = 3;
        }
        else if (other.tag == "CheckPoint4")
        {
            // The final checkpoint ends the tutorial, hides every deferred section, shows the
            // current mission and saves tutorial progress.
            PlayerController.TUTORIAL_ON = false;

            for (int i = 0; i < objectsToDestroyWhenTutorialEnds.Count; i++)
            {
                // Skips entries Unity already destroyed; entries are nulled and the list cleared,
                // so it starts empty if the tutorial runs again.
                if (objectsToDestroyWhenTutorialEnds[i] != null)
                {
                    objectsToDestroyWhenTutorialEnds[i].SetActive(false);
                    objectsToDestroyWhenTutorialEnds[i] = null;
                }
            }

            MissionsController.Instance.ShowCurrentMission();
            UIController.Instance.SaveTutorial();
            objectsToDestroyWhenTutorialEnds.Clear();

            _playerController.SpeedUpAnimator();
        }
        else if (other.tag == "TutorialSwipe")
        {
            // Slows the animator at a swipe prompt; the next checkpoint speeds it back up.
            _playerController.SlowDownAnimator();
        }

    }

    private void OnTriggerExit(Collider other)
    {
        // Pairs with the Nabeh branch in OnTriggerEnter.
        if (other.tag == "Nabeh")
        {
            PlayerController.IS_IN_NABEH = false;
        }
    }

    /// <summary>
    /// Static, so one value is shared by all instances; the Wall branch clears it when a swipe goes
    /// into the last obstacle again.
    /// </summary>
    public static bool CAN_COLLIDE_SIDE_WALL = true;
}
