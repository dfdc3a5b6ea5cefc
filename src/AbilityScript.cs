/*
 * Draws a pickup toward the drone once the magnet is on and the drone is in range, shrinking it as
 * it goes, then credits a coin (plus a battery part for batteries) and deactivates it; OnEnable
 * resets progress and scale for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class AbilityScript : MonoBehaviour
{
    public Transform droneTransform;
    [SerializeField] float distanceToCollectWithMagnet;
    public bool isBattery;
    float step;
    float t;

    private void OnEnable()
    {
        t = 0f;
        step = 5 * Time.fixedDeltaTime;

        transform.localScale = Vector3.one;
    }

    void Update()
    {
        if (PlayerController.MAGNET_ON && Vector3.Distance(transform.position, droneTransform.position) <= distanceToCollectWithMagnet)
        {
            // With a 0.02 s fixed step, t rises 0.1 per frame and reaches 0.8 on the eighth frame,
            // at scale 0.44.
            t += step;
            transform.position = Vector3.Lerp(transform.position, droneTransform.position, t);
            transform.localScale = new Vector3(1 - t * 0.7f, 1 - t * 0.7f, 1 - t * 0.7f);

            if (t >= 0.8f)
            {
                gameObject.GetComponentInParent<PatternObstacleController>().listOfAttachedCoins.Remove(gameObject);
                UIController.Instance.AddCoins(1);
                gameObject.SetActive(false);

                if (isBattery)
                {
                    UIController.Instance._playerController.AddBatteryPart();
                }
            }
        }
    }

    private void FixedUpdate()
    {
    }
}
