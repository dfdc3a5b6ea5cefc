/*
 * Flies a coin from where it is enabled toward dronePos on each physics step, shrinking it toward
 * 0.2 scale, then credits one coin and deactivates it. A game restart deactivates it early, and
 * the restart handler is subscribed only while the coin is enabled.
 */
using UnityEngine;

public class CoinSpecial : MonoBehaviour
{
    public Transform dronePos;

    float step;
    float t;

    private void OnEnable()
    {
        GameController.RESTART_GAME_DELEGATE += DespawnOnRestart;
        t = 0f;
        step = 1 * Time.fixedDeltaTime;

        transform.localScale = Vector3.one;
    }
    private void OnDisable()
    {
        GameController.RESTART_GAME_DELEGATE -= DespawnOnRestart;
    }
    void FixedUpdate()
    {
        // With a 0.02 s fixed step, t passes 0.75 after 38 steps.
        t += step;
        transform.position = Vector3.Lerp(transform.position, dronePos.position, t);
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.2f, 0.2f, 0.2f), t);

        if (t >= 0.75f)
        {
            UIController.Instance.AddCoins(1);
            gameObject.SetActive(false);
        }
    }

    public void DespawnOnRestart()
    {
        gameObject.SetActive(false);
    }
}
