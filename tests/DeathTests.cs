/*
 * Covers what follows a death. With a small coin bank, the result screen comes after a delay and
 * the run's coins join the saved bank. With enough coins, a revive window waits instead. The
 * result quote depends on DISTANCE_RUN.
 */
using UnityEngine;
using Xunit;

public class DeathTests : GameTest
{
    void RunWithBank(int bank)
    {
        // This is written before Start, so the newly loaded game reads it as the saved coin bank.
        PlayerPrefs.SetInt("Coins", bank);
        StartAfterTutorial();
        EmptyStreet();
        Play();
    }

    [Fact]
    public void WithoutEnoughCoinsTheResultComesAfterASecondAndBanksTheRun()
    {
        RunWithBank(100);
        UI.AddCoins(7);
        Player.PlayerDie(true);

        // The result is not up at 25 frames but is at 35, which brackets the delay between the two
        // checks.
        Frames(25);
        Assert.Equal(CurrentScreen.GAME, UI.currentScreen);
        Frames(10);
        Assert.Equal(CurrentScreen.RESULT, UI.currentScreen);
        Assert.True(UI.resultScreen.activeSelf);
        // A bank of 100 plus 7 collected gives 107, which is shown on the result screen and saved
        // under Coins.
        Assert.Equal(107, UI.coinsCount);
        Assert.Equal("107", UI.coinsCountResult.text);
        Assert.Equal(107, PlayerPrefs.GetInt("Coins", 0));
        Assert.Equal("Not bad", LanguageController.Instance.amazingText.text);
        Assert.Equal(new Vector3(0.1f, -7.45f, -12.93f).ToString(), PlayerPosition.ToString());

        Game.PlayGame();
        Assert.Equal(CurrentScreen.GAME, UI.currentScreen);
        Assert.Equal(0, UI.coinsCollected);
    }

    [Theory]
    [InlineData(2000f, "Perfect", "Excellent")]
    [InlineData(4000f, "Wonderful", "Wonderful")]
    [InlineData(6000f, "Amazing", "Amazing")]
    public void TheResultQuoteGrowsWithTheDistance(float distance, string quote, string otherQuote)
    {
        StartAfterTutorial();
        PlayerController.DISTANCE_RUN = distance;
        // ResultScreenIn is called without any run, so only the preset distance decides the quote.
        // Each row accepts either of two texts.
        UI.ResultScreenIn();

        Assert.Contains(LanguageController.Instance.amazingText.text, new[] { quote, otherQuote });
    }

    [Fact]
    public void WithEnoughCoinsTheReviveWindowOffersToRunOn()
    {
        RunWithBank(600);
        Frames(20);
        PlaceAhead(Spawning.GetNextFreeZatarasaUplna(), 0f, 4f);
        Frames(10);
        Assert.Equal(CurrentScreen.REVIVE, UI.currentScreen);
        Assert.True(UI.reviveWindow.activeSelf);
        // The revive window does not time out within these 40 frames.
        Frames(40);
        Assert.Equal(CurrentScreen.REVIVE, UI.currentScreen);

        Player.RevivePlayerFromReviveScreen();
        // Reviving costs 500 here: a bank of 600 leaves 100.
        Assert.Equal(100, UI.coinsCount);
        Assert.False(UI.reviveWindow.activeSelf);
        Assert.Equal(CurrentScreen.GAME, UI.currentScreen);
        // canDie is off right after a revive and back on within 20 frames.
        Assert.False(Player.canDie);
        Frames(20);
        Assert.True(Player.canDie);
        Assert.True(Player.playerRunning);
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);
    }

    [Fact]
    public void ReviveClearsThePatternsObstaclesNearTheLane()
    {
        PlayerPrefs.SetInt("Coins", 600);
        StartAfterTutorial();
        Play();
        // Patterns are laid this time, and the runner is left running until it dies, for at most
        // 300 frames.
        Assert.True(FramesUntil(() => Player.playerState == PlayerState.DEAD, 300));
        PatternObstacleController pattern = Spawning.listCurrentPatterns[0];
        // This finds an object of the first pattern between 10 behind and 30 ahead of the runner,
        // so the revive can be shown to hide it.
        GameObject near = System.Array.Find(pattern.instantiatedObjects, o => o != null && o.transform.position.z > PlayerPosition.z - 10f && o.transform.position.z < PlayerPosition.z + 30f);
        Assert.NotNull(near);

        Player.RevivePlayerFromReviveScreen();
        Assert.False(near.activeSelf);
        Frames(30);
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);
    }

    [Fact]
    public void DecliningTheReviveShowsTheResult()
    {
        RunWithBank(600);
        // With 600 in the bank the death leads to the revive window. ResultScreenIn is then taken
        // as the decline path, and it leaves the bank at 600.
        Player.PlayerDie(true);
        UI.ResultScreenIn();

        Assert.Equal(CurrentScreen.RESULT, UI.currentScreen);
        Assert.False(UI.reviveWindow.activeSelf);
        Assert.Equal(600, UI.coinsCount);
    }
}
