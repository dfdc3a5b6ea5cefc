/*
 * Lets a single-hit drone obstacle be shot down or rammed. A Shot trigger lowers hp, and at zero
 * DestroyDrone marks the drone destroyed and starts a coroutine. The coroutine plays the
 * explosion, hides the model after 0.2 s, releases special coins one per frame and disables the
 * object 0.5 s later. OnEnable restores hp, the model and the flag, so a re-enabled drone starts
 * fresh.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class PoliceDroneObstacle : MonoBehaviour
{
    public int hp = 1;
    public ParticleSystem poof;

    public bool isDestroyed;

    // Use this for initialization
    void OnEnable()
    {
        hp = 1;
        transform.GetChild(0).gameObject.SetActive(true);
        isDestroyed = false;
    }


    public void DestroyDrone()
    {
        // Set before the coroutine starts, so hits during its delays are ignored.
        isDestroyed = true;
        StartCoroutine(DestroyDelay());
    }

    IEnumerator DestroyDelay()
    {
        AudioController.Instance.PlayDroneExplosion();
        poof.Play();
        yield return new WaitForSeconds(0.2f);
        transform.GetChild(0).gameObject.SetActive(false);


        //spreader
        for (int i = 0; i < 2 + UIController.Instance.destroyUpgradeCount; i++)
        {
            // Releases 2 plus destroyUpgradeCount coins, so 3 upgrades give 5 coins, each
            // scattered up to 0.5 in x and z.
            GameObject go = SpawningController.Instance.GetNextCoinSpecial();

            go.transform.position = new Vector3(transform.position.x + Random.Range(-0.5f, 0.5f),
                transform.position.y, transform.position.z + Random.Range(-0.5f, 0.5f));
            go.GetComponent<CoinSpecial>().dronePos = SpawningController.Instance.droneTransform;
            go.SetActive(true);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Shot")
        {
            print("ta kde je hit?");
            if (!isDestroyed)
            {
                hp--;
                if (hp <= 0)
                {
                    DestroyDrone();
                }

                // The shot is used up by any hit on a live drone, even when hp stays above zero;
                // the SHOOT mission counts each such hit.
                other.gameObject.SetActive(false);
                if (MissionsController.CURRENT_MISSION == MissionsController.SHOOT)
                {
                    MissionsController.CURRENT_PROGRESS++;
                 } 
            }
        }
        else if (other.tag == "Drone")
        {
            if (!isDestroyed)
            {
                // Ramming by the player's drone calls HitPoliceDrone on that drone and shakes the
                // camera, but leaves this drone intact.
                other.gameObject.GetComponent<DroneMoving>().HitPoliceDrone();
                
                AudioController.Instance.PlayPlayerHit();
               
                EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 2f, 0.25f, 0.25f);
            }
        }
    }
}
