/*
 * Checks how the spawning controller lays the street: platforms and patterns ahead of the runner,
 * recycling of passed patterns, and how a pattern fills its points from the obstacle and coin
 * pools. It also covers the moving bus, the difficulty mix by DISTANCE_RUN, and a tunnel with
 * short patterns before it. Patterns gathers every pattern pool so a test can find the one just
 * spawned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static IEnumerable<GameObject> Patterns() => Spawning.poolOfEasyPatterns.Concat(Spawning.poolOfMediumPatterns).Concat(Spawning.poolOfHardPatterns)
        .Concat(Spawning.poolOfShortPatterns);

    [Fact]
    public void RunningPastTheMarkersLaysPlatformsAndPatternsAheadAndRecyclesThePassed()
    {
        StartAfterTutorial();
        Play();

        // Once the runner has crossed z 1, a platform is laid at z 361.92 within one more frame.
        Assert.True(FramesUntil(() => PlayerPosition.z > 1f, 100));
        Frames(1);
        Assert.Contains(Spawning.poolOfBakerStreetPlatforms.Concat(Spawning.poolOfParkPlatforms), p => p.activeSelf && Mathf.Abs(p.transform.position.z - 361.92f) < 0.01f);

        Assert.Single(Spawning.listCurrentPatterns);
        PatternObstacleController first = Spawning.listCurrentPatterns[0];
        Assert.Equal(50f, first.transform.position.z, 3);
        Assert.True(FramesUntil(() => Spawning.listCurrentPatterns.Count == 2, 100));
        PatternObstacleController second = Spawning.listCurrentPatterns[1];
        // The second pattern starts 10 past the end of the first: z = 50 + lengthOfPattern + 10.
        Assert.Equal(50f + first.lengthOfPattern + 10f, second.transform.position.z, 3);
        Assert.False(Spawning.starterPlatform.activeSelf);

        // Moving the runner 4 past the first pattern's end makes it recycled within three frames:
        // it is deactivated and removed from listCurrentPatterns.
        Player.transform.position = new Vector3(0f, -7.45f, first.transform.position.z + first.lengthOfPattern + 4f);
        Frames(3);
        Assert.False(first.gameObject.activeSelf);
        Assert.DoesNotContain(first, Spawning.listCurrentPatterns);
    }

    [Fact]
    public void APatternTakesItsObstaclesAndCoinsFromThePoolsAtItsPointsInOneMirror()
    {
        StartAfterTutorial(4);
        Play();
        Assert.True(FramesUntil(() => Spawning.listCurrentPatterns.Count == 1, 40));
        Frames(10);

        PatternObstacleController pattern = Spawning.listCurrentPatterns[0];
        Transform points = pattern.transform;
        var signs = new HashSet<float>();
        // Each child of the pattern is a point, and the object at the same index must sit at that
        // point's z and be parented to the pattern.
        for (int i = 0; i < pattern.instantiatedObjects.Length; i++)
        {
            Vector3 point = points.GetChild(i).position;
            Vector3 obstacle = pattern.instantiatedObjects[i].transform.position;
            Assert.Equal(point.z, obstacle.z, 3);
            // The ratio of object x to point x is gathered for every off-centre point. A single
            // value means the whole pattern used one mirror sign.
            if (point.x != 0f) signs.Add(obstacle.x / point.x);
            Assert.Equal(pattern.transform, pattern.instantiatedObjects[i].transform.parent);
        }
        Assert.Single(signs);
        Assert.NotEmpty(pattern.listOfAttachedCoins);
        Assert.All(pattern.listOfAttachedCoins, coin => Assert.Contains(coin, Spawning.poolOfCoins.Concat(Spawning.poolOfBattery)));
    }

    [Fact]
    public void AMovingBusKeepsItsLeadOnTheRunnerAndParksWhenRecycled()
    {
        StartAfterTutorial();
        Play();
        GameObject bus = Spawning.GetNextFreeBusMovingObstacle();
        bus.GetComponent<BusMovingScript>().isActivated = true;
        PlaceAhead(bus, 3f, 100f);
        Transform body = bus.transform.GetChild(0);

        Frames(10);
        // While the bus is active, its body's local z equals the bus's lead over the runner.
        // Disabling the bus puts the body back to 100.
        Assert.Equal(bus.transform.position.z - PlayerPosition.z, body.localPosition.z, 2);
        bus.SetActive(false);
        Assert.Equal(100f, body.localPosition.z);
    }

    [Theory]
    [InlineData(500f, 1)]
    [InlineData(2000f, 2)]
    [InlineData(4000f, 3)]
    public void TheDistanceRunDecidesHowHardTheNextPatternsAre(float distance, int kinds)
    {
        StartAfterTutorial();
        PlayerController.DISTANCE_RUN = distance;
        var seen = new HashSet<string>();
        // Forty spawns at a preset distance count the kinds seen by the first four letters of the
        // pattern's name. 500 gives only Easy, 2000 gives two kinds and 4000 gives three.
        for (int i = 0; i < 40; i++)
        {
            Spawning.SpawnNextPattern(1000f, true, 0f);
            GameObject spawned = Patterns().First(p => p.activeSelf);
            seen.Add(spawned.name.Substring(0, 4));
            // Switching it off keeps First finding the next spawn rather than this one.
            spawned.SetActive(false);
        }
        Assert.Equal(kinds, seen.Count);
        Assert.Contains("Easy", seen);
    }

    [Fact]
    public void ATunnelComesPast350AndShortPatternsFillTheGapBeforeIt()
    {
        StartAfterTutorial();
        Spawning.SpawnNextPattern(628.92f, true, 0f);
        // Seven platform spawns after a pattern at 628.92 bring a tunnel or long tunnel platform
        // to z 761.92.
        for (int i = 0; i < 7; i++) Spawning.SpawnNextPlatform(new Vector3(0f, -7.61f, 400f), 1, false);
        Assert.Contains(Spawning.poolOfTunelPlatforms.Concat(Spawning.poolOfLongTunelPlatforms), p => p.activeSelf && Mathf.Abs(p.transform.position.z - 761.92f) < 0.01f);

        Spawning.SpawnNextPattern(0f, false, 0f);
        GameObject shortPattern = Spawning.poolOfShortPatterns[0];
        Assert.True(shortPattern.activeSelf);
        // The next pattern is the first short pattern, at 713.92, which is 48 before the tunnel
        // platform. Its child 1 is shown and its child 2 hidden.
        Assert.Equal(713.92f, shortPattern.transform.position.z, 2);
        Assert.True(shortPattern.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(shortPattern.transform.GetChild(2).gameObject.activeSelf);

        int active = Patterns().Count(p => p.activeSelf);
        Spawning.SpawnNextPattern(0f, false, 0f);
        // A further spawn adds no active pattern. Disabling the short pattern shows its child 2
        // again.
        Assert.Equal(active, Patterns().Count(p => p.activeSelf));
        shortPattern.SetActive(false);
        Assert.True(shortPattern.transform.GetChild(2).gameObject.activeSelf);
    }
}
