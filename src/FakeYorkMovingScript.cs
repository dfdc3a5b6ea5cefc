/*
 * Each frame, keeps this object at the z distance from the player captured in Start, leaving its x
 * and y alone.
 */
using UnityEngine;
 
public class FakeYorkMovingScript : MonoBehaviour
{
	public Transform playerTransform;

	private float _distance;

    void Start () {
		 _distance = transform.position.z - playerTransform.position.z;
    }

    void Update ()
    {
	 transform.position = new Vector3(transform.position.x,transform.position.y,_distance + playerTransform.position.z);
    }
}
