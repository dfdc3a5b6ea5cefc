/*
 * Checks what startup leaves in the static controllers, the scene and the audio, using the shared
 * GameTest helpers. Two tests call Start directly. The third seeds PlayerPrefs, starts a new
 * process and runs Program.Main on scripted console input, then reads the printed lines.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheLoaderSceneLoadsTheGameIntoTheMainMenu()
    {
        Start();

        Assert.Equal(CurrentScreen.MAIN_MENU, UI.currentScreen);
        Assert.True(UI.mainMenu.activeSelf);
        Transform rig = Host.Find("CameraRig").transform;
        Assert.Equal(-19.1f, rig.position.z, 3);
        Assert.Equal(-5.4f, rig.position.y, 3);
        // Vectors are compared by their string form, so the check holds at the precision ToString
        // prints rather than by exact float equality.
        Assert.Equal(new Vector3(0.6f, -5.41f, -12.1f).ToString(), Host.Find("Drone").transform.position.ToString());
        Assert.Equal(new Vector3(0.1f, -7.45f, -12.93f).ToString(), PlayerPosition.ToString());
        Assert.True(AudioController.Instance.musicSource.isPlaying);
        Assert.Equal("bgMusic", AudioController.Instance.musicSource.clip.name);
        // Active platforms from both pools are merged and sorted by z, so the result doesn't
        // depend on which pool they came from or the order they were laid in.
        var laid = Spawning.poolOfBakerStreetPlatforms.Concat(Spawning.poolOfParkPlatforms).Where(p => p.activeSelf).Select(p => p.transform.position.z).OrderBy(z => z);
        // Rounding to three places absorbs float drift; the expected values are 1, 2, 3 and 4
        // times 72.384.
        Assert.Equal(new[] { 72.384f, 144.768f, 217.152f, 289.536f }, laid.Select(z => (float)System.Math.Round(z, 3)));
        Assert.Empty(Spawning.listCurrentPatterns);
    }

    [Fact]
    public void AFirstStartIsUnmutedInEnglishWithTheRunMission()
    {
        Start();

        Assert.False(AudioController.Instance.musicSource.mute);
        Assert.False(AudioController.Instance.soundsSource.mute);
        Assert.Equal(49, LanguageController.Instance.languageIcon.spriteId);
        Assert.Equal("Pause", LanguageController.Instance.pauseText.text);
        Assert.Equal(0, MissionsController.CURRENT_MISSION);
        Game.AreYouSureMenu();
        Game.PlayGame();
        Assert.Equal("Run 1500 meters", UI.missionText.text);
    }

    [Fact]
    public void TheExampleShowsTheFittedScreenAndTakesTheReviveButtonsOnlyInTheirWindow()
    {
        PlayerPrefs.SetInt("Coins", 1200);
        PlayerPrefs.SetInt("TutorialDone", 1);
        NewProcess();
        var output = new StringWriter();
        // Kept so the finally block can restore the real console even if Main throws.
        TextWriter console = Console.Out;
        Console.SetIn(new StringReader("play\nrevive\nnorevive\nshop 3\nwait 45\nquit\n"));
        Console.SetOut(output);
        try
        {
            Program.Main(new[] { "--screen", "1536x2048", "--gpu", "Mali-400" });
        }
        finally
        {
            Console.SetOut(console);
        }

        // Empty entries are dropped, so the indices below count only lines that hold text.
        string[] lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal("ui scale 0.7 | in-game UI at x 0 y 6.18 z -1.77 | far clip 120 | background z 110", lines[0]);
        Assert.Equal("the revive window is not open", lines[3]);
        Assert.Equal("the revive window is not open", lines[4]);
        Assert.EndsWith("| shop x -6", lines[6]);
        // The coin total is still 1200, so none of the scripted commands spent coins.
        Assert.Equal(1200, UI.coinsCount);
        Assert.Equal(CurrentScreen.GAME, UI.currentScreen);
        Assert.False(UI.resultScreen.activeSelf);
    }
}
