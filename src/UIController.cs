/*
 * Shows the game's screens and HUD and keeps the coin bank. Awake publishes the Instance, loads
 * the bank and whether the tutorial is still to be played. PlayScreen starts the run; the in-game UI
 * shows on GameController.PLAY_GAME_DELEGATE and the main menu on MAIN_MENU_DELEGATE.
 * ResultScreenIn banks the run's coins, picks the result quote by distance and shows the result.
 */
using TMPro;
using UnityEngine;

public enum CurrentScreen { MAIN_MENU, MENU, GAME, REVIVE, RESULT }

/// <summary>
/// Screens and the coin bank are reached through the static Instance, so only one UIController is
/// expected per scene.
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this object has woken; a later Awake on another
    /// UIController replaces it.
    /// </summary>
    public static UIController Instance;

    public CurrentScreen currentScreen;
    public PlayerController _playerController;
    public PoliceWarningScript policeWarning;

    [Header("Upgrades")]
    public int magnetUpgradeCount;
    public int surfUpgradeCount;
    public int destroyUpgradeCount;

    [Header("Coins")]
    public int coinsCollected;
    /// <summary>
    /// Banked total across runs, kept under the "Coins" key; coinsCollected holds only the current
    /// run's coins until ResultScreenIn adds them here.
    /// </summary>
    public int coinsCount;

    [Header("Texts")]
    public TextMeshPro scoreText;
    public TextMeshPro coinsText;
    public TextMeshPro missionText;
    public TextMeshPro currentMissionInPause;
    public TextMeshPro coinsCountText;
    public TextMeshPro coinsCountResult;
    public TextMeshPro nextAbilityText;

    [Header("Screens")]
    public GameObject mainMenu;
    public GameObject ingameUI;
    public GameObject resultScreen;
    public GameObject reviveWindow;
    public GameObject completedMissionIcon;
    public Animator missionWindow;
    public Animator blackOutScreen;

    [Header("Ability bar")]
    public GameObject abilityBar;
    public Transform abilityBarFill;
    public GameObject[] batteryParts;

    void Awake()
    {
        Instance = this;
        coinsCount = PlayerPrefs.GetInt("Coins", 0);
        // A missing key reads as 0, so a first launch turns the tutorial on; SaveTutorial writes
        // 1, which turns it off from the next Awake onward.
        PlayerController.TUTORIAL_ON = PlayerPrefs.GetInt("TutorialDone", 0) == 0;
        // Handlers are added in Awake, so this object must wake before GameController raises
        // either delegate, or it misses that call.
        GameController.MAIN_MENU_DELEGATE += MainMenuScreen;
        GameController.PLAY_GAME_DELEGATE += GameScreen;
    }

    public void MainMenuScreen()
    {
        mainMenu.SetActive(true);
        ingameUI.SetActive(false);
        resultScreen.SetActive(false);
        reviveWindow.SetActive(false);
        coinsCountText.text = coinsCount.ToString();
    }

    public void PlayScreen()
    {
        // Raises the play event for every subscriber, GameScreen included, so the in-game UI
        // switch runs through the same path as the other listeners.
        GameController.PLAY_GAME_DELEGATE();
    }

    public void GameScreen()
    {
        mainMenu.SetActive(false);
        resultScreen.SetActive(false);
        ingameUI.SetActive(true);
    }

    public void SaveTutorial()
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
    }

    public void AddCoins(int count)
    {
        coinsCollected += count;
        coinsText.text = coinsCollected.ToString();
        AudioController.Instance.PlayCoinCollect();
    }

    public void ResetCoins()
    {
        coinsCollected = 0;
        coinsText.text = "0";
    }

    public void MissionDown(string text)
    {
        // The text is set before the trigger so the window's animation already shows the new
        // mission.
        missionText.text = text;
        missionWindow.SetTrigger("MissionDown");
    }

    public void ShowAbilityBar()
    {
        abilityBar.SetActive(true);
        // A bar that is shown always starts full.
        UpdateAbilityBar(1f);
    }

    public void HideAbilityBar()
    {
        abilityBar.SetActive(false);
    }

    public void UpdateAbilityBar(float fraction)
    {
        // Only the X scale changes and the value is not clamped; 0.25 gives a quarter-width fill,
        // 1 a full one.
        abilityBarFill.localScale = new Vector3(fraction, 1f, 1f);
    }

    public void ResetSemenoBar()
    {
        // Empties the fill but leaves the bar visible, unlike HideAbilityBar.
        UpdateAbilityBar(0f);
    }

    public void RefreshBatteryCount(int count)
    {
        // Lights the first count parts in array order; with four parts and count 2, parts 0 and 1
        // show and 2 and 3 hide; a count of 0 or less hides all of them.
        for (int i = 0; i < batteryParts.Length; i++)
        {
            batteryParts[i].SetActive(i < count);
        }
    }

    public void RefreshNextAbility(string ability)
    {
        nextAbilityText.text = ability;
        nextAbilityText.gameObject.SetActive(true);
    }

    public void HidewNextAbility()
    {
        nextAbilityText.gameObject.SetActive(false);
    }

    public void BlackOutScreenIN()
    {
        blackOutScreen.SetTrigger("In");
    }

    // Also the revive window's "No" button.
    public void ResultScreenIn()
    {
        currentScreen = CurrentScreen.RESULT;
        reviveWindow.SetActive(false);
        // Must run once per run: coinsCollected is not cleared here, so each call adds the run's
        // coins to the bank again.
        coinsCount += coinsCollected;
        PlayerPrefs.SetInt("Coins", coinsCount);
        coinsCountText.text = coinsCount.ToString();
        coinsCountResult.text = coinsCount.ToString();

        float distance = PlayerController.DistanceRun;
        // Distance picks the quote tier: under 1000 gives 0, 1000 to 2999 gives 1, 3000 to 4999
        // gives 2, and 5000 or more gives 3; 2500 gives 1.
        LanguageController.Instance.GetResultScreenQuote(distance < 1000 ? 0 : distance < 3000 ? 1 : distance < 5000 ? 2 : 3);

        ingameUI.SetActive(false);
        resultScreen.SetActive(true);
        _playerController.MovePLayerToStarterPosForResult();
    }
}
