/*
 * Checks a coin pickup. PlacePickup parents a pooled coin 4 ahead to a far pattern and lists it
 * there. Within ten frames the touch must hide it, drop it from that list, count one in number and
 * text, and play a coin sound.
 */
using UnityEngine;
using Xunit;

public class CoinTests : GameTest
{
    [Fact]
    public void ACoinTouchedCountsWithTheCoinSoundAndLeavesItsPattern()
    {
        StartAfterTutorial();
        EmptyStreet();
        Play();
        GameObject coin = PlacePickup(Spawning.GetNextFreeCoin(), 0f, 4f);
        PatternObstacleController pattern = coin.GetComponentInParent<PatternObstacleController>();

        Frames(10);
        Assert.False(coin.activeSelf);
        Assert.DoesNotContain(coin, pattern.listOfAttachedCoins);
        Assert.Equal(1, UI.coinsCollected);
        Assert.Equal("1", UI.coinsText.text);
        Assert.StartsWith("coin", AudioController.Instance.soundsSource.lastPlayed.name);
    }
}
