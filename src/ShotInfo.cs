using UnityEngine;

public class ShotInfo : MonoBehaviour
{

    float _fCurrentLifeTime;

    [SerializeField]
    float speed = 20.0f;

    [SerializeField]
    float duration = 10f;

    void OnEnable()
    {
        // Resets on every re-enable, so a deactivated shot gets its full lifetime again.
        _fCurrentLifeTime = 0.0f;
    }

    void FixedUpdate()
    {
        _fCurrentLifeTime += Time.fixedDeltaTime;

        if (_fCurrentLifeTime > duration)
        {
            gameObject.SetActive(false);
        }

        // Moves speed units per second along local forward, including on the step that deactivates
        // it.
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
    }
}
