/*
 * Turns single-pointer mouse or touch drags into four-way swipes, which it broadcasts through the
 * static FINGER_SWIPE_DELEGATE. Update tracks the press and release. With recognizeOnMinimalLength
 * on, FixedUpdate fires a swipe once the drag passes a distance threshold. Otherwise Update fires
 * one after the hold duration, based on the dominant axis. EndSwipe clears the finger flag, so
 * each press yields at most one swipe.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SwipeController : MonoBehaviour
{
	public delegate void FingerSwipe(SWIPE swipe);

	[Header("Settings")]
	[Tooltip("Percentual length of screen size to reconize swipe")]
	[Range(0f, 0.5f)]
	public float lengthOfSwipe = 0.1f;

	[Tooltip("Duration of finger moving util recognize swipe")]
	[Range(0.02f, 1f)]
	public float durationOfSwipe = 0.02f;

	[Tooltip("Check if you want swipe to be recognize, on reaching minimal swipe length, otherwise it will be recognize after swipe duration")]
	[SerializeField]
	private bool recognizeOnMinimalLength = true;

	public static FingerSwipe FINGER_SWIPE_DELEGATE;

	private float _fHorizontalRes;

	private float _fVerticalRes;

	private float _fMinLength;

	private Vector3 _v3StarterMouseButtonPos;

	private bool _bFingerDown;

	private float _fTimer;

	private bool _bWasTriggeredSwipe;

	private void Awake()
	{
		Input.multiTouchEnabled = false;
		_fHorizontalRes = Screen.width;
		_fVerticalRes = Screen.height;
		// Threshold in pixels comes from screen height and is used for both axes; for example,
		// height 1920 with 0.1 gives 192.
		_fMinLength = _fVerticalRes * lengthOfSwipe;
		print("Horizontal " + _fHorizontalRes + " Vertical " + _fVerticalRes + " Min " + _fMinLength);
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_bFingerDown = true;
			_v3StarterMouseButtonPos = Input.mousePosition;
			_fTimer = 0f;
		}
		if (Input.GetMouseButtonUp(0))
		{
			_bFingerDown = false;
		}
		// Unscaled time keeps recognition working while Time.timeScale is paused or slowed.
		if (_bFingerDown && !recognizeOnMinimalLength)
		{
			_fTimer += Time.unscaledDeltaTime;
			if (_fTimer > durationOfSwipe)
			{
				SwipeAfterTime();
			}
		}
	}

	//Swipe Detect
	private void FixedUpdate()
	{
		if (!_bFingerDown || !recognizeOnMinimalLength)
		{
			return;
		}
		// Horizontal is tested first, so a diagonal drag past the threshold on both axes reports
		// LEFT or RIGHT.
		if (Input.mousePosition.x > _v3StarterMouseButtonPos.x + _fMinLength)
		{
			FINGER_SWIPE_DELEGATE(SWIPE.RIGHT);
			EndSwipe();
		}
		else if (Input.mousePosition.x < _v3StarterMouseButtonPos.x - _fMinLength)
		{
			FINGER_SWIPE_DELEGATE(SWIPE.LEFT);
			EndSwipe();
		}
		else if (Input.mousePosition.y > _v3StarterMouseButtonPos.y + _fMinLength)
		{
			FINGER_SWIPE_DELEGATE(SWIPE.UP);
			EndSwipe();
		}
		else if (Input.mousePosition.y < _v3StarterMouseButtonPos.y - _fMinLength)
		{
			FINGER_SWIPE_DELEGATE(SWIPE.DOWN);
			EndSwipe();
		}
	}

	private void SwipeAfterTime()
	{
		// Both deltas divide by height, so only their relative size and sign matter; ties and zero
		// movement fall through to LEFT.
		float horizontalDelta = (Input.mousePosition.x - _v3StarterMouseButtonPos.x) / _fVerticalRes;
		float verticalDelta = (Input.mousePosition.y - _v3StarterMouseButtonPos.y) / _fVerticalRes;
		print("idem na time " + horizontalDelta + "  " + verticalDelta);
		if (Mathf.Abs(verticalDelta) > Mathf.Abs(horizontalDelta))
		{
			if (verticalDelta > 0f)
			{
				FINGER_SWIPE_DELEGATE(SWIPE.UP);
				EndSwipe();
			}
			else
			{
				FINGER_SWIPE_DELEGATE(SWIPE.DOWN);
				EndSwipe();
			}
		}
		else if (horizontalDelta > 0f)
		{
			FINGER_SWIPE_DELEGATE(SWIPE.RIGHT);
			EndSwipe();
		}
		else
		{
			FINGER_SWIPE_DELEGATE(SWIPE.LEFT);
			EndSwipe();
		}
	}

	private void EndSwipe()
	{
		// Clearing the flag stops both detection paths until the next press.
		_bFingerDown = false;
	}
}

public enum SWIPE { LEFT, RIGHT, UP, DOWN }
