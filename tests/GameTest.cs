using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as a fresh process would: the scripts' static fields back to their
// initial values, a new PlayerPrefs file, a fixed random seed, then the loader scene.
public abstract class GameTest : IDisposable
{
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Debug.unityLogger.logEnabled = false;
        Screen.width = 1080;
        Screen.height = 1920;
        SystemInfo.graphicsDeviceName = "";
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        PlayerPrefs.FilePath = _prefs;
    }

    protected static UIController UI => UIController.Instance;
    protected static PlayerController Player => UIController.Instance._playerController;
    protected static GameController Game => Host.Find("GameController").GetComponent<GameController>();
    protected static SpawningController Spawning => SpawningController.Instance;
    protected static Vector3 PlayerPosition => Player.transform.position;

    // A start of the game; the same PlayerPrefs file is read back, as on the next launch.
    protected void Start(int seed = 1)
    {
        NewProcess(seed);
        Host.RegisterScene("test", SceneBuilder.Build);
        Host.LoadScene(() => new GameObject("Loader").AddComponent<SceneLoader>());
        Host.Frames(2);
    }

    // The scripts' statics, the random seed and the stand-in as a new process has them, no scene.
    protected void NewProcess(int seed = 1)
    {
        foreach (Type type in typeof(PlayerController).Assembly.GetTypes())
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            type.TypeInitializer?.Invoke(null, null);
        }
        PlayerPrefs.FilePath = _prefs;
        UnityEngine.Random.InitState(seed);
        Host.Reset();
    }

    // A start past the tutorial, as after a first game.
    protected void StartAfterTutorial(int seed = 1)
    {
        PlayerPrefs.SetInt("TutorialDone", 1);
        Start(seed);
    }

    // Tap to play, then frames until the runner's start animation has let it run.
    protected void Play()
    {
        Game.PlayGame();
        Host.Frames(20);
    }

    protected static void Frames(int count) => Host.Frames(count);

    protected static void Swipe(float x, float y) => Program.Swipe(x, y);

    // Frames until the condition holds, at most the given number; true when it held.
    protected static bool FramesUntil(Func<bool> condition, int most)
    {
        for (int i = 0; i < most && !condition(); i++) Host.Frame();
        return condition();
    }

    // A pooled object placed on the runner's way, dist ahead in lane x.
    protected static GameObject PlaceAhead(GameObject pooled, float x, float distance, float y = -7.7f)
    {
        pooled.transform.parent = null;
        pooled.transform.position = new Vector3(x, y, PlayerPosition.z + distance);
        pooled.SetActive(true);
        return pooled;
    }

    // No pattern is ever laid: the marker on the starter platform that starts them is switched off.
    protected static void EmptyStreet() => Host.Find("SpawnPatternInPlatform").SetActive(false);

    // A pattern far ahead, for pickups to belong to as they do on the street.
    protected static PatternObstacleController FarPattern()
    {
        GameObject pattern = Spawning.poolOfEasyPatterns[0];
        pattern.transform.position = new Vector3(0f, -7.7f, 5000f);
        pattern.SetActive(true);
        return pattern.GetComponent<PatternObstacleController>();
    }

    protected static GameObject PlacePickup(GameObject pickup, float x, float distance)
    {
        PatternObstacleController pattern = FarPattern();
        PlaceAhead(pickup, x, distance, -6.5f).transform.parent = pattern.transform;
        pattern.listOfAttachedCoins.Add(pickup);
        return pickup;
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        File.Delete(_prefs);
    }
}
