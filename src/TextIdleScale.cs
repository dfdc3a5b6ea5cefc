/*
 * Pulses x and y scale between 0.95 and 1.0, each direction taking half a second.
 */
using UnityEngine;

public class TextIdleScale : MonoBehaviour
{
	private void Update()
	{
		transform.localScale = new Vector3(0.95f + Mathf.PingPong(Time.time * 0.1f, 0.05f), 0.95f + Mathf.PingPong(Time.time * 0.1f, 0.05f), 1f);
	}
}
