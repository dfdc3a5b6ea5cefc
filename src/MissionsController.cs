/*
 * Tracks one active mission: a mission kind, a target count drawn from that kind's value pool, and
 * a shared progress counter. Awake restores all four values from PlayerPrefs. Each frame, Update
 * checks whether progress has reached the target and refreshes the game-screen texts.
 * MissionPassed announces completion and adds 50 coins. After a pass, EventMissionOut rolls a
 * different mission and resets progress. SaveMissionProgress writes the state back and runs on
 * quit.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MissionsController : MonoBehaviour
{
    /// <summary>
    /// Mission kinds. Each value also indexes _poolsOfValues, so the Add order in Awake must follow
    /// this numbering.
    /// </summary>
    public const int RUN = 0, COINS = 1, TRIP = 2, JUMP_OVER = 3, JUMP = 4, SLIDE = 5, SLIDE_UNDER = 6, SHOOT = 7, BATTERIES = 8, ABILITIES = 9, SURF = 10, FLY = 11;
    private static MissionsController _instance;
    /// <summary>
    /// Public and static. Within this class it is only read, reset to 0 and saved, and Update
    /// compares it with _fRequestedProgress.
    /// </summary>
    public static float CURRENT_PROGRESS = 0;
    private int _iMissionDifficulty;
    private float _fRequestedProgress;
    private bool _bMissionPassed;
    /// <summary>
    /// One array of possible targets per mission kind, filled in Awake.
    /// </summary>
    private List<int[]> _poolsOfValues = new List<int[]>();
    private int[] _rewards = { 100, 150, 200, 250 };


    public TextMeshPro missionText;
    public static int CURRENT_MISSION
    {
        get;
        private set;
    }
    public static MissionsController Instance => _instance;

    #region Monobehaviour

    void Awake()
    {
        _instance = this;
        _poolsOfValues.Add(new[] { 100, 500, 750, 1000 });
        _poolsOfValues.Add(new[] { 50, 100, 150, 200 });
        _poolsOfValues.Add(new[] { 2, 3, 4, 5 });
        _poolsOfValues.Add(new[] { 5, 10, 15, 20 });
        _poolsOfValues.Add(new[] { 10, 20, 30, 30 });
        _poolsOfValues.Add(new[] { 10, 20, 30, 30 });
        _poolsOfValues.Add(new[] { 5, 10, 15, 20 });
        _poolsOfValues.Add(new[] { 5, 10, 10, 15 });
        _poolsOfValues.Add(new[] { 3, 6, 9, 12 });
        _poolsOfValues.Add(new[] { 2, 3, 4, 5 });
        _poolsOfValues.Add(new[] { 300, 600, 900, 1200 });
        _poolsOfValues.Add(new[] { 300, 600, 900, 900 });

        // When nothing has been saved yet, the defaults give mission 0 (RUN) with a target of
        // 1500, not yet passed.
        CURRENT_MISSION = PlayerPrefs.GetInt("CurrentMission", 0);
        CURRENT_PROGRESS = PlayerPrefs.GetFloat("CurrentMissionProgress", 0);
        _fRequestedProgress = PlayerPrefs.GetFloat("RequestedProgress", 1500);
        _bMissionPassed = PlayerPrefs.GetInt("MissionPassed", 0) == 1;
    }

    void Start()
    {
        GameController.PLAY_GAME_DELEGATE += ShowCurrentMission;
    }

    void OnEnable()
    {
        // Refreshes the mission display when the object is re-enabled during play.
        if (UIController.Instance.currentScreen == CurrentScreen.GAME)
        {
            print("OnEnable show current mission");
            ShowCurrentMission();
        }
    }

    void Update()
    {
        // The flag makes completion fire once: with target 500 and progress 503.2, MissionPassed
        // runs on the first such frame only.
        if (!_bMissionPassed && CURRENT_PROGRESS >= _fRequestedProgress)
        {
            _bMissionPassed = true;
            MissionPassed();
        }

        if (UIController.Instance.currentScreen == CurrentScreen.GAME && !_bMissionPassed)
        {
            // The shown count is what remains, with each side truncated first: target 500 and
            // progress 120.7 give 500 - 120 = 380.
            UIController.Instance.currentMissionInPause.text =
                LanguageController.Instance.GetMissionText(CURRENT_MISSION,
                    (int) _fRequestedProgress - (int) CURRENT_PROGRESS);
            UIController.Instance.missionText.text =
                LanguageController.Instance.GetMissionText(CURRENT_MISSION,
                    (int) _fRequestedProgress - (int) CURRENT_PROGRESS);
        }
    }

    public void SaveMissionProgress()
    {
        print("save mission");
        PlayerPrefs.SetInt("CurrentMission", CURRENT_MISSION);
        PlayerPrefs.SetFloat("CurrentMissionProgress", CURRENT_PROGRESS);
        PlayerPrefs.SetFloat("RequestedProgress", _fRequestedProgress);
        PlayerPrefs.SetInt("MissionPassed", _bMissionPassed ? 1 : 0);
    }

    void OnApplicationQuit()
    {
        SaveMissionProgress();
    }

    #endregion

    #region instance methods

    /// <summary>
    /// Draws a mission kind different from the current one. The retry loop gives up after 1000
    /// draws and keeps the last draw even if it repeats. Range(0, 12) excludes 12, so all twelve
    /// kinds 0 to 11 can be drawn.
    /// </summary>
    void GetNextMission()
    {
        var nextMission = UnityEngine.Random.Range(0, 12);
        int counta = 0;
        while (nextMission == CURRENT_MISSION)
        {
            counta++;
            if (counta > 1000)
            {
                break;
            }

            nextMission = UnityEngine.Random.Range(0, 12);
        }

        CURRENT_MISSION = nextMission;
        // The target is one entry of that kind's pool; for example, COINS picks one of 50, 100,
        // 150 or 200.
        nextMission = UnityEngine.Random.Range(0, _poolsOfValues[CURRENT_MISSION].Length);
        _fRequestedProgress = _poolsOfValues[CURRENT_MISSION][nextMission];
        CURRENT_PROGRESS = 0;
        _bMissionPassed = false;
    }

    void MissionPassed()
    {
        UIController.Instance.completedMissionIcon.SetActive(true);
        UIController.Instance.MissionDown(
            LanguageController.Instance.GetMissionText(CURRENT_MISSION, (int) _fRequestedProgress));
        AudioController.Instance.PlayAchievementDone();
        // Coins are added straight to the UI's running total, and the label is refreshed to match.
        UIController.Instance.coinsCollected += 50;
        UIController.Instance.coinsText.text = UIController.Instance.coinsCollected.ToString();
    }


    public void ShowCurrentMission()
    {
        // Nothing is shown while the tutorial runs.
        if (PlayerController.TUTORIAL_ON) return;
        print("ShowCurrent mission");
        UIController.Instance.completedMissionIcon.SetActive(false);
        UIController.Instance.currentMissionInPause.text = LanguageController.Instance.GetMissionText(CURRENT_MISSION,
            (int) _fRequestedProgress - (int) CURRENT_PROGRESS);
        UIController.Instance.MissionDown(
            LanguageController.Instance.GetMissionText(CURRENT_MISSION,
                (int) _fRequestedProgress - (int) CURRENT_PROGRESS));
    }

    public void EventMissionOut()
    {
        // Before a pass this does nothing, so the current mission and its progress carry over.
        if (_bMissionPassed)
        {
            GetNextMission();
            print("mission out event currentMission");
            ShowCurrentMission();

            _bMissionPassed = false;
        }
    }

    #endregion
}
