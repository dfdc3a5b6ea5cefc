/*
 * Fits the menus and in-game UI to the device screen once, at startup. Awake caps the frame rate
 * at 30 and takes the shorter and longer camera pixel sides, so orientation does not matter. It
 * switches on the longer side, checking the shorter side in two cases, to set scales and positions
 * of the shop, settings and in-game UI and of some children. Sizes with no case keep the values
 * set in the scene.
 */
using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
    public GameObject shopScreen;
    public GameObject settingsScreen;
    public GameObject ingameUI;
    public GameObject wholeIngameUI;
    public Transform missionWindow;
    public Transform tapToPlay;
    public Transform highScore;

    int _width;
    int _heigh;

    void Awake()
    {
        // The frame-rate cap is global to the application, not limited to this object.
        Application.targetFrameRate = 30;
        // Needs a main camera at Awake; a 1080 by 1920 screen gives _width 1080 and _heigh 1920 in
        // either orientation.
        _width = Mathf.Min(Camera.main.pixelHeight, Camera.main.pixelWidth); //1136, 642
        _heigh = Mathf.Max(Camera.main.pixelHeight, Camera.main.pixelWidth); // 1920, 1200

        print(_heigh);
        // Only exact pixel sizes match: a 1920 long side with a 1200 short side takes the first
        // branch, and any other short side takes the default branch.
        switch (_heigh)
        {
            
            case 1920: // 
                if (_width == 1200)
                { //ipad pro---

                    shopScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                    ingameUI.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    ingameUI.transform.localPosition = new Vector3(0f, 7.72f, -1.77f);
                    
                    missionWindow.localPosition = new Vector3(0f, 1f, 0f);


                    settingsScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                else
                { // iphone x,xs..default
                    // The default branch sets the scale back to one explicitly rather than keeping
                    // the scene value.
                    shopScreen.transform.localScale = Vector3.one;
                    
                    ingameUI.transform.localScale = Vector3.one;

                    settingsScreen.transform.localScale = Vector3.one;
                    
                }

                break;
            case 1280: 
                //iphone5 5s se, ipod touch 1,2,3, iPad mini 1, 2
                shopScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                ingameUI.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                settingsScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                break;
            // The 1280, 800, 1366 and 480 cases all apply the same 0.9 scale without moving
            // anything.
            case 800:
                shopScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                ingameUI.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                settingsScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                break;

            case 1366: // iphone 6,6s,7,8 7plus 8plus
                shopScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                ingameUI.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                settingsScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                break;
            case 1024: //ipad retina auyor
                // With a 1024 long side, a 768 short side shrinks the UI to 0.7 and moves the
                // in-game UI, tap-to-play and mission window; any other short side gets 0.8.
                if (_width == 768)
                { ///ipad retina

                    // These cases keep the z scale at 1, while the 0.9 cases scale z too.
                    shopScreen.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

                    settingsScreen.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

                    ingameUI.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                    ingameUI.transform.localPosition = new Vector3(0f, 6.18f, -1.77f);
                    
                    tapToPlay.localPosition = new Vector3(0f, -3.89f, 0f);
                    missionWindow.localPosition = new Vector3(0f, 2f, 0f);
                }
                else
                {
                    shopScreen.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    settingsScreen.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    ingameUI.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                }

                break;
            case 1080: // iphone 6+/6s+,7+,8+ x. ipadh air 1,2,3,4
                shopScreen.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                ingameUI.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                ingameUI.transform.localPosition = new Vector3(0f, 7.35f, -1.77f);

                settingsScreen.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                break;
            // Besides the 0.7 scale, this case also moves the mission window, tap-to-play and high
            // score; a 1536 by 2048 screen lands here.
            case 2048: ///ipad air auyor
                shopScreen.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

                ingameUI.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                ingameUI.transform.localPosition = new Vector3(0f, 6.18f, -1.77f);
                missionWindow.localPosition = new Vector3(0f, 2.2f, 0f);
                settingsScreen.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
                
                tapToPlay.localPosition = new Vector3(0f, -3.61f, 0f);
                highScore.localPosition = new Vector3(-3.02f, -1.85f, 0f);


                break;
            case 480: //nechat default
                shopScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                ingameUI.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                settingsScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                break;
            // Applies the same scales and positions as the first 1920 branch.
            case 2560: // iphone 5, ipad mini 4 :D
                shopScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                ingameUI.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                ingameUI.transform.localPosition = new Vector3(0f, 7.72f, -1.77f);

                settingsScreen.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

                missionWindow.localPosition = new Vector3(0f, 1f, 0f);
                break;
        }
    }
}
