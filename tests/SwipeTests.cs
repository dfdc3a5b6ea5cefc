/*
 * Checks how swipes move the player once the tutorial is done: each test starts, plays, feeds
 * swipes or raw mouse input, steps frames and reads the lane and player state.
 */
using UnityEngine;
using Xunit;

public class SwipeTests : GameTest
{
    [Fact]
    public void SwipesChangeLaneWithinTheThreeLanes()
    {
        StartAfterTutorial();
        Play();

        Swipe(1f, 0f);
        Frames(15);
        Assert.Equal(1, PlayerController.CURRENT_LINE);
        Assert.Equal(3f, PlayerPosition.x, 3);
        // A second right swipe from lane 1 leaves both the lane and x unchanged, so lanes are
        // clamped at the edge.
        Swipe(1f, 0f);
        Frames(15);
        Assert.Equal(1, PlayerController.CURRENT_LINE);
        Assert.Equal(3f, PlayerPosition.x, 3);
        Swipe(-1f, 0f);
        Frames(15);
        Assert.Equal(0, PlayerController.CURRENT_LINE);
        Assert.Equal(0f, PlayerPosition.x, 3);
        // Both left swipes land before any frame runs, and each counts, taking the player from
        // lane 0 to lane -1 at x -3.
        Swipe(-1f, 0f);
        Swipe(-1f, 0f);
        Frames(15);
        Assert.Equal(-1, PlayerController.CURRENT_LINE);
        Assert.Equal(-3f, PlayerPosition.x, 3);
    }

    [Fact]
    public void SwipeUpJumpsAndLandsAndSwipeDownRolls()
    {
        StartAfterTutorial();
        Play();

        Swipe(0f, 1f);
        // Checked before any frame steps, so the state changes on the swipe itself.
        Assert.Equal(PlayerState.JUMPING, Player.playerState);
        Frames(8);
        Assert.True(PlayerPosition.y > -6f);
        Frames(30);
        Assert.Equal(-7.45f, PlayerPosition.y, 2);
        Assert.Equal(PlayerState.NONE, Player.playerState);

        Swipe(0f, -1f);
        Assert.Equal(PlayerState.ROLLING, Player.playerState);
        Frames(30);
        Assert.Equal(PlayerState.NONE, Player.playerState);
    }

    [Fact]
    public void AFingerHeldStillPastTheSwipeDurationIsNoSwipe()
    {
        StartAfterTutorial();
        Play();

        var middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        // The press and release happen at the same point 30 frames apart, so there is no movement
        // and the touch is too long to count.
        Host.SetMouse(true, middle);
        Frames(30);
        Host.SetMouse(false, middle);
        Frames(15);
        Assert.Equal(0, PlayerController.CURRENT_LINE);
        Assert.Equal(PlayerState.NONE, Player.playerState);
    }

    [Fact]
    public void SwipesDoNothingInTheMenuOrWhenDead()
    {
        StartAfterTutorial();
        // Play hasn't been called yet, so this swipe is made from the menu.
        Swipe(1f, 0f);
        Frames(15);
        Assert.Equal(0, PlayerController.CURRENT_LINE);

        Play();
        Player.PlayerDie(true);
        Swipe(1f, 0f);
        Swipe(0f, 1f);
        Frames(15);
        Assert.Equal(0, PlayerController.CURRENT_LINE);
        Assert.Equal(PlayerState.DEAD, Player.playerState);
    }
}
