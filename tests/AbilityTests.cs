/*
 * Drives whole runs of the game frame by frame to check the magnet, surf, fly and drone rage
 * (DESTROY) abilities. Each test starts through Run, which chains StartAfterTutorial, EmptyStreet
 * and Play from the GameTest base. It then moves time on with Frames or, with a frame limit, with
 * FramesUntil inside Assert.True. The checks read PlayerController's static ability flags, the
 * player's movement and state, UI counters and bars, and the clip each audio source played last.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests : GameTest
{
    /// <summary>
    /// The seed goes to StartAfterTutorial, and different seeds can show a different next ability,
    /// which the seed loop in ABatteryDuringAnAbilityLengthensIt depends on.
    /// </summary>
    void Run(int seed = 1)
    {
        StartAfterTutorial(seed);
        EmptyStreet();
        Play();
    }

    /// <summary>
    /// Four seeds, so the test meets whichever ability each seed shows; the flag asserts compare
    /// against the name read before any battery.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void ThreeBatteriesFillTheBarAndStartTheAbilityShown(int seed)
    {
        Run(seed);
        // Read before the batteries, because the third battery starts the ability this label
        // names.
        string next = UI.nextAbilityText.text;
        for (int i = 0; i < 3; i++)
        {
            // Six frames after each battery the last sound must be battery1, then battery2, then
            // battery3, with one, two, then three bar parts active.
            PlacePickup(Spawning.GetNextFreeBattery(), 0f, 3f);
            Frames(6);
            Assert.Equal("battery" + (i + 1), AudioController.Instance.soundsSource.lastPlayed.name);
            Assert.Equal(i + 1, UI.batteryParts.Count(p => p.activeSelf));
        }

        // Each flag must be true exactly when its name matched the label, so only the shown
        // ability starts.
        Assert.True(PlayerController.ABILITY_ON);
        Assert.Equal(next == "MAGNET", PlayerController.MAGNET_ON);
        Assert.Equal(next == "SURF", PlayerController.SURF_ON);
        Assert.Equal(next == "FLY", PlayerController.FLY_ON);
        Assert.Equal(next == "DESTROY", PlayerController.DESTROY_ON);
        Assert.True(UI.nextAbilityText.gameObject.activeSelf);
    }

    [Fact]
    public void TheMagnetPullsCoinsToTheDroneAndEndsAfterItsDistance()
    {
        Run();
        Player.MagnetCollected();
        Assert.True(AudioController.Instance.magnetSource.isPlaying);
        Assert.True(UI.abilityBar.activeSelf);
        GameObject coin = PlacePickup(Spawning.GetNextFreeCoin(), 3f, 12f);

        // Nine frames are enough for the magnet to collect a coin placed off to the side and
        // further ahead, leaving it inactive and counted once.
        Frames(9);
        Assert.False(coin.activeSelf);
        Assert.Equal(1, UI.coinsCollected);

        float start = PlayerController.DistanceRun;
        // The magnet must end within 400 frames after a distance of about 300 run, the same 300 as
        // in the 50f / 300f bar step below.
        Assert.True(FramesUntil(() => !PlayerController.MAGNET_ON, 400));
        Assert.InRange(PlayerController.DistanceRun - start, 290f, 301f);
        Assert.False(AudioController.Instance.magnetSource.isPlaying);
        Assert.False(UI.abilityBar.activeSelf);
    }

    [Fact]
    public void AHitWhileSurfingEndsTheSurfInsteadOfTheRun()
    {
        Run();
        Player.StartSurfing();
        Assert.Equal(PlayerMovement.SURFING, Player.playerMovement);
        Assert.True(AudioController.Instance.surfSource.isPlaying);
        // Forty frames of surfing pass before the obstacle goes in ahead.
        Frames(40);

        PlaceAhead(Spawning.GetNextFreeZatarasaUplna(), 0f, 4f);
        Frames(10);
        // The hit must leave the player alive and back to RUNNING, with the surf flag and its
        // sound both off.
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);
        Assert.Equal(PlayerMovement.RUNNING, Player.playerMovement);
        Assert.False(PlayerController.SURF_ON);
        Assert.False(AudioController.Instance.surfSource.isPlaying);
    }

    [Fact]
    public void FlyingRisesToTheCoinsInTheAirAndFallsAtTheirEnd()
    {
        Run();
        Player.StartFlying();
        Assert.True(AudioController.Instance.lietanieSource.isPlaying);
        Frames(60);
        // Precision 0 rounds to whole units, so any height that rounds to 2 passes after 60 frames
        // of flight.
        Assert.Equal(2f, PlayerPosition.y, 0);
        Assert.True(FramesUntil(() => UI.coinsCollected > 0, 60));

        Assert.True(FramesUntil(() => !PlayerController.FLY_ON, 300));
        Assert.False(AudioController.Instance.lietanieSource.isPlaying);
        // After the flight the drone has to fall below -7.4 within 100 frames and still be
        // running, not dead.
        Assert.True(FramesUntil(() => PlayerPosition.y < -7.4f, 100));
        Assert.Equal(PlayerMovement.RUNNING, Player.playerMovement);
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);
    }

    [Fact]
    public void DroneRageShootsDownPoliceDronesForCoinsUntilItsEnd()
    {
        Run();
        UI.destroyUpgradeCount = 1;
        Player.StartDestroying();
        PatternObstacleController pattern = Spawning.currentDestroyingPattern;
        Assert.True(pattern.gameObject.activeSelf);
        // The rage pattern appears 70 ahead of the player, checked to one decimal.
        Assert.Equal(PlayerPosition.z + 70f, pattern.transform.position.z, 1);

        Frames(25);
        Assert.Equal("shot", AudioController.Instance.soundsSource.lastPlayed.name);
        // Entries are checked for null before GetComponent, since only live objects count as shot
        // down.
        Assert.True(FramesUntil(() => pattern.instantiatedObjects.Any(o => o != null && o.GetComponent<PoliceDroneObstacle>().isDestroyed), 100));
        Assert.True(FramesUntil(() => UI.coinsCollected >= 3, 60));

        // Once the rage flag clears within 400 frames, its pattern must be inactive and no ability
        // flag left on.
        Assert.True(FramesUntil(() => !PlayerController.DESTROY_ON, 400));
        Assert.False(pattern.gameObject.activeSelf);
        Assert.False(PlayerController.ABILITY_ON);
    }

    [Fact]
    public void ABatteryDuringAnAbilityLengthensIt()
    {
        int seed = 1;
        // Tries seeds 1, 2, 3 and so on until the label shows MAGNET, so the ability started next
        // is the magnet.
        do Run(seed++); while (UI.nextAbilityText.text != "MAGNET");
        for (int i = 0; i < 3; i++) Player.AddBatteryPart();
        // Thirty frames let the bar drain somewhat before the extra battery.
        Frames(30);
        float left = UI.abilityBarFill.localScale.x;

        Player.AddBatteryPart();
        Frames(1);
        // One more part must raise the fill by 50/300 ≈ 0.167, compared at one decimal: with 0.80
        // left, 0.967 and the actual value must both round to 1.0.
        Assert.Equal(left + 50f / 300f, UI.abilityBarFill.localScale.x, 1);
        // The part plays battery1, and the magnet keeps running instead of a new ability starting.
        Assert.Equal("battery1", AudioController.Instance.soundsSource.lastPlayed.name);
        Assert.True(PlayerController.MAGNET_ON);
    }

    [Fact]
    public void OnlyInDroneRageTheNearestLivePoliceDroneInRangeIsTakenDown()
    {
        Run();
        Vector3 from = PlayerPosition;
        Spawning.SpawnNextDestroyingPattern(from.z + 30f);
        Frames(12);
        // Without drone rage this call takes nothing down, though the pattern stands 30 ahead.
        Spawning.DespawnObjectClosestToYou(from, 200f, 5f);
        // The array comes from the first spawn; the asserts after the second spawn still check it,
        // and each call takes down the next drone in order.
        PoliceDroneObstacle[] drones = System.Array.ConvertAll(Spawning.currentDestroyingPattern.instantiatedObjects, o => o.GetComponent<PoliceDroneObstacle>());
        Assert.DoesNotContain(drones, d => d.isDestroyed);

        Player.StartDestroying();
        Spawning.SpawnNextDestroyingPattern(from.z + 30f);
        Frames(1);
        Spawning.DespawnObjectClosestToYou(from, 200f, 5f);
        Assert.True(drones[0].isDestroyed);
        Assert.False(drones[1].isDestroyed);
        Spawning.DespawnObjectClosestToYou(from, 200f, 5f);
        Assert.True(drones[1].isDestroyed);
        Assert.False(drones[2].isDestroyed);
        // With 75 in place of 200, the third drone stays up.
        Spawning.DespawnObjectClosestToYou(from, 75f, 5f);
        Assert.False(drones[2].isDestroyed);
    }
}
