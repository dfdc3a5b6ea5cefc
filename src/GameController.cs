/*
 * Central UI entry points that broadcast game-state changes through three static delegates that
 * other components subscribe to. Main menu and play both run the restart delegate first, so every
 * subscriber resets before the menu or play handlers run. Start opens the main menu.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

    public delegate void RestartGame();

    /// <summary>
    /// Static, so subscriptions outlive any one instance; with no subscribers a delegate is null,
    /// and invoking it or counting its list throws.
    /// </summary>
    public static RestartGame RESTART_GAME_DELEGATE;
    public static RestartGame MAIN_MENU_DELEGATE;
    public static RestartGame PLAY_GAME_DELEGATE;


    void Start () {
		MainMenu();
    }

    public void RestartButton()
    {
        print("restartgamedelegate "+ RESTART_GAME_DELEGATE.GetInvocationList().Length);
        RESTART_GAME_DELEGATE();
    }

    public void AreYouSureMenu()
    {
        PlayerController.TUTORIAL_ON = false;
        MainMenu();
    }

    public void MainMenu()
    {
        print("Main menu button");
        // Restores normal time before the delegates run.
        Time.timeScale = 1f;

        print("restartgamedelegate "+ RESTART_GAME_DELEGATE.GetInvocationList().Length);
        print("mainmeudelegate "+ MAIN_MENU_DELEGATE.GetInvocationList().Length);

        RESTART_GAME_DELEGATE();
        MAIN_MENU_DELEGATE();
    }

    public void PlayGame()
    {
        // Already in game, nothing happens. From menu or result, a full restart runs and then
        // play. Any other screen goes to UIController.PlayScreen instead.
        if(UIController.Instance.currentScreen == CurrentScreen.GAME)
           return;

        if(UIController.Instance.currentScreen  == CurrentScreen.MENU ||UIController.Instance.currentScreen == CurrentScreen.RESULT)
        {
            print("pustam hru like a fuckin boss");
            print("playgamedelegate "+ PLAY_GAME_DELEGATE.GetInvocationList().Length);
            print("restartgamedelegate "+ RESTART_GAME_DELEGATE.GetInvocationList().Length);
      
            RESTART_GAME_DELEGATE();
            PLAY_GAME_DELEGATE();
        }
        else
        {
            UIController.Instance.PlayScreen();
        }
    }
}
