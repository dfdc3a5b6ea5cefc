/*
 * Moves a pursuing drone that appears behind the runner, closes in at double speed, then holds a
 * fixed gap. On request it drops back until it is far enough behind, then switches itself off.
 * Positions change per physics step, so speedOfMoving is in units per step, not per second. Other
 * scripts set moveBack or call KillPlayer, and KillPlayer overrides all other movement.
 */
using UnityEngine;

public class PoliceDroneMoving : MonoBehaviour
{
    public Transform playerTransform;
    public Transform playerTransformForKill;
    public float offsetBehindPlayer;
    public float speedOfMoving;
    public float closestDistance;

    bool speedingUp;
    public bool moveBack;

    bool _bKillPlayer;

    private void OnEnable()
    {
        // Each enable restarts the chase offsetBehindPlayer behind the runner, 2.5 to the left and
        // 0.5 up.
        transform.position =
            new Vector3(playerTransform.position.x - 2.5f, playerTransform.position.y + 0.5f,
                playerTransform.position.z - offsetBehindPlayer);

        speedingUp = true;
        moveBack = false;
        _bKillPlayer = false;

        GetComponentInChildren<Animator>().enabled = true;
    }

    void FixedUpdate()
    {
        // After KillPlayer the drone only eases toward a point 0.7 above and 0.9 ahead of
        // playerTransformForKill.
        if (_bKillPlayer)
        {
            transform.position =
                Vector3.Lerp(transform.position, new Vector3(playerTransformForKill.position.x, playerTransformForKill.position.y + 0.7f,
                    playerTransformForKill.position.z + 0.9f), Time.deltaTime * 3f);
            return;
        }
        //moving forward to player
        if (playerTransform.position.z - transform.position.z > closestDistance && speedingUp)
        {
            // Catch-up moves twice speedOfMoving per step, so 0.3 gives 0.6 units, until the gap
            // reaches closestDistance. After that speedingUp stays false for the rest of this
            // enable.
            transform.position = new Vector3(transform.position.x, transform.position.y,
                transform.position.z + speedOfMoving * 2);
            if (playerTransform.position.z - transform.position.z <= closestDistance)
            {
                speedingUp = false;
            }
        }
        else
        {
            //normal move less speed
            if (!moveBack)
            {
                // Locks z exactly closestDistance behind the runner.
                transform.position = new Vector3(transform.position.x, transform.position.y,
                    playerTransform.position.z - closestDistance);
            }

            //moveBack
            else
            {
                // Moves forward at speedOfMoving per step, so it falls behind only if the runner
                // is faster. Once past offsetBehindPlayer it hides the warning, stops the sirens
                // and disables itself.
                transform.position = new Vector3(transform.position.x, transform.position.y,
                    transform.position.z + speedOfMoving);
                if (playerTransform.position.z - transform.position.z > offsetBehindPlayer)
                {
                    UIController.Instance.policeWarning.HideWarning();
                    AudioController.Instance.SirensSound(false);
                    speedingUp = false;
                    gameObject.SetActive(false);
                }
            }
        }

        // Every step outside the kill case eases x toward 1.5 left of the runner and y toward 0.5
        // above, keeping the z set above; inside FixedUpdate, Time.deltaTime is the fixed step.
        transform.position =
            Vector3.Lerp(transform.position, new Vector3(playerTransform.position.x - 1.5f, playerTransform.position.y + 0.5f,
                transform.position.z), Time.deltaTime * 3f);
        
        
    }

    public void KillPlayer()
    {
        // Stopping the Animator freezes the model's animation while it moves to the kill point.
        GetComponentInChildren<Animator>().enabled = false;
        _bKillPlayer = true;
    }
}
