/*
 * Flashes the red and blue warning sprites in turn by fading their alpha. ShowWarning activates
 * both at zero alpha and starts the blue phase. Update then swaps phases each time the rising
 * sprite passes 0.9. HideWarning fades both to zero, and ResetWarning then deactivates them.
 */
using UnityEngine;

public class PoliceWarningScript : MonoBehaviour {

    public tk2dSprite red;
    public tk2dSprite blue;
    bool _bShow;
    bool _bShowRed;
    bool _bShowBlue;
    bool _bHide;

	void Start ()
	{
	}
	


    private void Update()
    {
        // Lerp toward a target only approaches it, hence the 0.9 and 0.01 thresholds. At 30 fps
        // the factor is about 0.27 per frame, so from zero the rising alpha passes 0.9 after about
        // 8 frames.
        if (_bShowRed)
        {
            red.color = Color.Lerp(red.color, new Color(red.color.r, red.color.g, red.color.b, 1), Time.deltaTime * 8);
            blue.color = Color.Lerp(blue.color, new Color(blue.color.r, blue.color.g, blue.color.b, 0), Time.deltaTime * 8);
            if (red.color.a > 0.9f)
            {
                _bShowRed = false;
                _bShowBlue = true;
            }
        }

        // Not an else: when red hands over, the blue phase also runs in the same frame.
        if (_bShowBlue)
        {
            red.color = Color.Lerp(red.color, new Color(red.color.r, red.color.g, red.color.b, 0), Time.deltaTime * 8);
            blue.color = Color.Lerp(blue.color, new Color(blue.color.r, blue.color.g, blue.color.b, 1), Time.deltaTime * 8);
            if (blue.color.a > 0.9f)
            {
                _bShowRed = true;
                _bShowBlue = false;
            }
        }

        if (_bHide)
        {
            red.color = Color.Lerp(red.color, new Color(red.color.r, red.color.g, red.color.b, 0), Time.deltaTime * 8);
            blue.color = Color.Lerp(blue.color, new Color(blue.color.r, blue.color.g, blue.color.b, 0), Time.deltaTime * 8);
            // Both sprites must be nearly transparent before they are deactivated.
            if (red.color.a < 0.01f)
            {
                if (blue.color.a < 0.01f)
                {
                    ResetWarning();
                }
            }
        }
    }

    public void ShowWarning()
    {
        red.color = new Color(red.color.r, red.color.g, red.color.b, 0);
        blue.color = new Color(blue.color.r, blue.color.g, blue.color.b, 0);

        red.gameObject.SetActive(true);
        blue.gameObject.SetActive(true);
        
        _bShowBlue = true;
        _bShowRed = false;
        _bHide = false;
    }

    /// <summary>
    /// The phase flags are cleared so the flashing does not undo the fade-out.
    /// </summary>
    public void HideWarning()
    {
        _bHide = true;
        _bShowBlue = false;
        _bShowRed = false;
    }

    public void ResetWarning()
    {
        red.gameObject.SetActive(false);
        blue.gameObject.SetActive(false);
    }
  
}
