/*
 * Checks collisions with obstacles placed by PlaceAhead on an empty street. A wall piece ahead
 * kills the runner, and each barrier lets only a jump, a roll, or either pass. Landing on a
 * barrier or swiping into a bus's side only stumbles. While flying, only a column stops the
 * runner.
 */
using UnityEngine;
using Xunit;

public class ObstacleTests : GameTest
{
    void Run()
    {
        StartAfterTutorial();
        EmptyStreet();
        Play();
    }

    [Fact]
    public void AWallAheadCrashesTheRunner()
    {
        Run();
        PlaceAhead(Spawning.GetNextFreeZatarasaUplna(), 0f, 5f);

        Frames(15);
        Assert.Equal(PlayerState.DEAD, Player.playerState);
        Assert.False(Player.playerRunning);
    }

    [Theory]
    [InlineData("Jump", 1, true)]
    [InlineData("Jump", -1, false)]
    [InlineData("Roll", -1, true)]
    [InlineData("Roll", 1, false)]
    [InlineData("RollOrJump", 1, true)]
    [InlineData("RollOrJump", -1, true)]
    [InlineData("RollOrJump", 0, false)]
    public void BarriersLetThroughOnlyTheMoveTheyAskFor(string tag, int swipe, bool survives)
    {
        Run();
        // The tag picks the jump, slide or jump-or-slide prefab, and a fresh copy is instantiated
        // rather than taken from a pool.
        GameObject barrier = tag == "Jump" ? Spawning.prefabOfObstacleJump : tag == "Roll" ? Spawning.prefabOfObstacleSlide : Spawning.prefabOfObstacleJumpOrSlide;
        PlaceAhead(Object.Instantiate(barrier), 0f, 6f);

        // Swipe 1 is up for a jump and -1 is down for a roll. With 0 there is no move, which even
        // the either-way barrier does not let through.
        if (swipe != 0) Swipe(0f, swipe);
        Frames(20);
        Assert.Equal(survives, Player.playerState != PlayerState.DEAD);
    }

    [Fact]
    public void LandingOnABarrierOnlyStumbles()
    {
        Run();
        Swipe(0f, 1f);
        // The test waits until the runner is falling from the jump and below y -6.6, then puts a
        // barrier just 0.8 ahead so the runner lands on it.
        Assert.True(FramesUntil(() => Player.IsMovingOrFallingDown && PlayerPosition.y < -6.6f, 60));

        PlaceAhead(Object.Instantiate(Spawning.prefabOfObstacleJump), 0f, 0.8f);
        Frames(2);
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);
        // Surviving while the police drone shows marks a stumble rather than a crash.
        Assert.True(Player.policeDrone.gameObject.activeSelf);
    }

    [Fact]
    public void SwipingIntoABusSideBouncesBackALaneWithAStumble()
    {
        Run();
        // A bus in the lane at x 3, placed 3 behind the runner, blocks the lane to the right.
        // Swiping right into it sends the runner back to lane 0 at x 0.
        PlaceAhead(Spawning.GetNextFreeBusObstacle(), 3f, -3f);

        Swipe(1f, 0f);
        Frames(20);
        Assert.Equal(0, PlayerController.CURRENT_LINE);
        Assert.Equal(0f, PlayerPosition.x, 2);
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);
        Assert.True(Player.policeDrone.gameObject.activeSelf);
    }

    [Fact]
    public void OnlyATowerWallStopsAFlyingRunner()
    {
        Run();
        Player.StartFlying();
        Frames(10);
        // While flying, the wall piece 4 ahead passes harmlessly, but a column at the same spot
        // kills.
        PlaceAhead(Spawning.GetNextFreeZatarasaUplna(), 0f, 4f);
        Frames(10);
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);

        PlaceAhead(Spawning.GetNextFreeColumn(), 0f, 4f);
        Frames(10);
        Assert.Equal(PlayerState.DEAD, Player.playerState);
    }
}
