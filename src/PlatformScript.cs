/*
 * Re-activates the spawn collider object each time the platform becomes enabled.
 */
using UnityEngine;

public class PlatformScript : MonoBehaviour {

    public GameObject spawnCollider;

    void OnEnable()
    {
        spawnCollider.SetActive(true);
    }
	
}
