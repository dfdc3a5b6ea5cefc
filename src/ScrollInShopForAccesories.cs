/*
 * Slides the shop's accessory list sideways to the slot chosen through SetTargetPosition, easing
 * over several physics steps and snapping at the end.
 */
using UnityEngine;

public class ScrollInShopForAccesories : MonoBehaviour
{
    bool _bMove ;
    Vector3 _v3TargetPosition = Vector3.zero;
	float speed = 5.5f;
    float step ;
    float r;

	// Use this for initialization
	void Start ()
	{
	   // With the default 0.02 s fixed step this is 0.11, so r reaches 0.99 and the list snaps on
	   // the ninth step.
	   step = speed * Time.fixedDeltaTime;
	}
	

    void FixedUpdate()
    {
        if (_bMove)
        {
           
			r += step;
			transform.localPosition = Vector3.Lerp(transform.localPosition, _v3TargetPosition, r);
			if (r >= .95f)
			{
				transform.localPosition = _v3TargetPosition;
				r = 0;
				_bMove = false;
			}
        }

    }

    public void SetTargetPosition(int position)
    {
        r = 0;
        _bMove = true;
        // Slots are 2 units apart on x, so position 3 targets x -6; y and z stay as they are.
        _v3TargetPosition = new Vector3( -2 * position, transform.localPosition.y, transform.localPosition.z);
    }
}
