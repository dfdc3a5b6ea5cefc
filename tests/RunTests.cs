/*
 * Checks a run from tap to play. The in-game screen comes up at once, and the runner starts moving
 * between 10 and 20 frames later. The score text follows DistanceRun, and the speed steps up with
 * distance. PlayGame during a run is ignored, while from the result screen it starts a fresh run.
 */
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    [Fact]
    public void TapToPlayStartsTheRunThatSpeedsUpWithDistance()
    {
        StartAfterTutorial();
        Game.PlayGame();

        Assert.Equal(CurrentScreen.GAME, UI.currentScreen);
        Assert.False(UI.mainMenu.activeSelf);
        Assert.True(UI.ingameUI.activeSelf);
        Frames(10);
        Assert.False(Player.playerRunning);
        Frames(10);
        Assert.True(Player.playerRunning);
        float z = PlayerPosition.z;
        Frames(30);
        Assert.True(PlayerPosition.z > z + 20f);
        Assert.True(PlayerController.DistanceRun > 20f);
        Assert.Equal(((int)PlayerController.DistanceRun).ToString(), UI.scoreText.text);
        // Speed starts at 0.55. Setting DISTANCE_RUN to 251 raises it to 0.6 within one frame and
        // moves the next step to 750.
        Assert.Equal(0.55f, Player.speedOfPlayer, 3);
        PlayerController.DISTANCE_RUN = 251f;
        Frames(1);
        Assert.Equal(0.6f, Player.speedOfPlayer, 3);
        Assert.Equal(750f, Player.nextSpeedUpDistance);
    }

    [Fact]
    public void PlayDuringTheRunDoesNothingAndFromTheResultStartsAFreshRun()
    {
        StartAfterTutorial();
        Play();
        Frames(30);
        float distance = PlayerController.DistanceRun;
        Game.PlayGame();
        // A second PlayGame while running leaves the distance exactly as it was.
        Assert.Equal(distance, PlayerController.DistanceRun);

        UI.ResultScreenIn();
        Assert.Equal(CurrentScreen.RESULT, UI.currentScreen);
        Game.PlayGame();
        Assert.Equal(CurrentScreen.GAME, UI.currentScreen);
        Assert.True(UI.ingameUI.activeSelf);
        Assert.False(UI.resultScreen.activeSelf);
        Assert.Equal(0f, PlayerController.DistanceRun);
        // From the result screen, PlayGame resets the distance to 0 and puts the runner back at z
        // -12.93.
        Assert.Equal(-12.93f, PlayerPosition.z, 3);
    }
}
