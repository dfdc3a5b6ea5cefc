/*
 * Checks the restart and main-menu buttons. Each test starts past the tutorial and plays, then
 * calls a GameController button method. It then checks the current screen, the runner's distance
 * and position, and the spawning state that a restart resets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ButtonTests : GameTest
{
    [Fact]
    public void RestartStartsTheRunOverInPlace()
    {
        StartAfterTutorial();
        Play();
        // Waiting for a second pattern gives the restart real street state to clear, not just the
        // starter layout.
        Assert.True(FramesUntil(() => Spawning.listCurrentPatterns.Count == 2, 150));
        UI.AddCoins(3);

        Game.RestartButton();
        Assert.Equal(0f, PlayerController.DistanceRun);
        Assert.Equal(0, UI.coinsCollected);
        // The runner is put back at the same start position that the death and result tests
        // expect.
        Assert.Equal(new Vector3(0.1f, -7.45f, -12.93f).ToString(), PlayerPosition.ToString());
        Assert.True(Spawning.starterPlatform.activeSelf);
        Assert.Empty(Spawning.listCurrentPatterns);
        // Right after restart, exactly four platforms are active across the two platform pools.
        // Within 60 frames a single new pattern has been laid again.
        Assert.Equal(4, Spawning.poolOfBakerStreetPlatforms.Concat(Spawning.poolOfParkPlatforms).Count(p => p.activeSelf));
        Frames(60);
        Assert.Single(Spawning.listCurrentPatterns);
    }

    [Fact]
    public void MenuReturnsToTheMainMenuFromAnyScreen()
    {
        StartAfterTutorial();
        Play();
        Frames(20);
        // MainMenu is tried both mid-run and from the result screen. Mid-run it also stops the
        // runner.
        Game.MainMenu();
        Assert.Equal(CurrentScreen.MAIN_MENU, UI.currentScreen);
        Assert.True(UI.mainMenu.activeSelf);
        Assert.False(UI.ingameUI.activeSelf);
        Assert.False(Player.playerRunning);

        Play();
        Player.PlayerDie(true);
        // Forty frames after the death the result screen is up, which gives MainMenu its second
        // starting screen.
        Frames(40);
        Assert.Equal(CurrentScreen.RESULT, UI.currentScreen);
        Game.MainMenu();
        Assert.Equal(CurrentScreen.MAIN_MENU, UI.currentScreen);
        Assert.False(UI.resultScreen.activeSelf);
        Game.PlayGame();
        Assert.Equal(CurrentScreen.GAME, UI.currentScreen);
    }
}
