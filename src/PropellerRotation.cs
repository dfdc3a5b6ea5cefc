/*
 * Spins the object about its own up axis by speedOfRotation degrees every physics step.
 */
using UnityEngine;

public class PropellerRotation : MonoBehaviour
{

    [SerializeField] float speedOfRotation = 15f;

    void FixedUpdate()
    {
        transform.Rotate(Vector3.up * speedOfRotation);
    }
}
