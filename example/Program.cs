/*
 * The start: plays the game as Unity would. The loader scene holds SceneLoader, which loads the
 * scene "test" that SceneBuilder makes. Commands come one a line from standard input (touches,
 * waits and the buttons the scene wires); a status line follows each. Game logs go to standard
 * error. End of input quits like `quit`.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Main applies the --screen and --gpu options before any scene exists, registers
/// SceneBuilder.Build under "test", loads a scene holding only the loader, and steps two frames
/// before it reads the built objects. Run maps a command word to one game call and advances the
/// frames that call needs, while Swipe fakes a finger drag through Host.SetMouse. Status and Game
/// look objects up again on every call through the singletons and Host.Find, so the program keeps
/// no references of its own between commands.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Options are read in pairs, so an unknown flag also skips the word after it, and a last
        // lone word is ignored.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--screen")
            {
                // For example "--screen 1280x720" gives width 1280 and height 720.
                string[] size = args[i + 1].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else if (args[i] == "--gpu")
            {
                SystemInfo.graphicsDeviceName = args[i + 1];
            }
        }

        // The builder is registered first so that the name is known when the loader asks for it.
        Host.RegisterScene("test", SceneBuilder.Build);
        Host.LoadScene(() => new GameObject("Loader").AddComponent<SceneLoader>());
        // UIController.Instance and the Background object are read right after, so the loader and
        // the built scene must be up within these two frames.
        Host.Frames(2);
        Vector3 scale = UIController.Instance.ingameUI.transform.localScale;
        Vector3 position = UIController.Instance.ingameUI.transform.localPosition;
        // Invariant culture keeps the decimal point a dot whatever the machine's locale.
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ui scale {0} | in-game UI at x {1} y {2} z {3} | far clip {4} | background z {5}",
            scale.x, position.x, position.y, position.z, Camera.main.farClipPlane, Host.Find("Background").transform.position.z));
        Console.WriteLine(Status());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "wait   5" still splits into two words.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // The revive window's two buttons can be tapped only while it is shown.
            if ((words[0] == "revive" || words[0] == "norevive") && !UIController.Instance.reviveWindow.activeSelf)
            {
                Console.WriteLine("the revive window is not open");
                continue;
            }
            // An unknown command gets its own message and no status line.
            if (!Run(words))
            {
                Console.WriteLine("unknown command: " + line);
                continue;
            }
            Console.WriteLine(Status());
        }
        Host.Quit();
        return 0;
    }

    static bool Run(string[] words)
    {
        // Movement and wait return at once because they step their own frames; every other case
        // falls through to the single frame below.
        switch (words[0])
        {
            case "play": Game().PlayGame(); break;
            case "left": Swipe(-1f, 0f); return true;
            case "right": Swipe(1f, 0f); return true;
            case "up": Swipe(0f, 1f); return true;
            case "down": Swipe(0f, -1f); return true;
            // A bare "wait" steps one frame; a count that isn't a whole number makes int.Parse
            // throw.
            case "wait": Host.Frames(words.Length > 1 ? int.Parse(words[1]) : 1); return true;
            case "restart": Game().RestartButton(); break;
            case "menu": Game().MainMenu(); break;
            case "skip": Game().AreYouSureMenu(); break;
            case "revive": UIController.Instance._playerController.RevivePlayerFromReviveScreen(); break;
            case "norevive": UIController.Instance.ResultScreenIn(); break;
            case "music": AudioController.Instance.ChangeMusicSetting(); break;
            case "sounds": AudioController.Instance.ChangeSoundsSetting(); break;
            case "lang+": LanguageController.Instance.NextLanguage(); break;
            case "lang-": LanguageController.Instance.PreviousLanguage(); break;
            // The second word is the accessory index handed to the shop scroller, whose x position
            // Status then shows.
            case "shop": Host.Find("Accessories").GetComponent<ScrollInShopForAccesories>().SetTargetPosition(int.Parse(words[1])); break;
            default: return false;
        }
        Host.Frame();
        return true;
    }

    /// <summary>
    /// Looked up by name on each call, so it finds whatever GameController the scene holds at that
    /// moment.
    /// </summary>
    static GameController Game() => Host.Find("GameController").GetComponent<GameController>();

    // A swipe as a finger makes it: press, drag a fifth of the screen height, release.
    public static void Swipe(float x, float y)
    {
        // On a 1920x1080 screen the press is at (960, 540) and a right swipe ends 216 pixels
        // further, at (1176, 540), with one frame after each step.
        var start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Host.SetMouse(true, start);
        Host.Frame();
        Host.SetMouse(true, start + new Vector3(x, y, 0f) * (Screen.height / 5f));
        Host.Frame();
        Host.SetMouse(false, start + new Vector3(x, y, 0f) * (Screen.height / 5f));
        Host.Frame();
    }

    static string Status()
    {
        UIController ui = UIController.Instance;
        PlayerController player = ui._playerController;
        // The language is read back from the icon's sprite id; an id not in the table shows "?".
        string language = LanguageController.Instance.languageIcon.spriteId switch { 49 => "EN", 54 => "DE", 55 => "FR", 56 => "PT", 53 => "ES", 52 => "IT", _ => "?" };
        // Distance is cast to int and so truncated, 12.9 printing as 12; only the shop position
        // uses invariant formatting.
        return string.Format("screen {0} | distance {1} | lane {2} | {3} {4} | coins {5} | bank {6} | mission \"{7}\" | language {8} | music {9} | sounds {10} | shop x {11}",
            ui.currentScreen, (int)PlayerController.DistanceRun, PlayerController.CURRENT_LINE, player.playerState, player.playerMovement,
            ui.coinsCollected, ui.coinsCount, ui.missionText.text, language,
            AudioController.Instance.musicSource.mute ? "off" : "on", AudioController.Instance.soundsSource.mute ? "off" : "on",
            Host.Find("Accessories").transform.localPosition.x.ToString("0.##", CultureInfo.InvariantCulture));
    }
}
