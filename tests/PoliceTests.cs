/*
 * Checks the police chase after stumbles. A first stumble brings the police drone in from more
 * than 10 behind, with sirens and a warning, until it leaves by itself. A second stumble 30 frames
 * later is a death, after which the drone rises.
 */
using UnityEngine;
using Xunit;

public class PoliceTests : GameTest
{
    [Fact]
    public void AStumbleBringsThePoliceDroneUntilTheSpeedIsBack()
    {
        StartAfterTutorial();
        EmptyStreet();
        Play();
        PoliceDroneMoving police = Player.policeDrone;

        Player.Stumble(true);
        Assert.True(police.gameObject.activeSelf);
        Assert.True(police.transform.position.z < PlayerPosition.z - 10f);
        Assert.True(UI.policeWarning.red.gameObject.activeSelf);
        Assert.True(AudioController.Instance.sirensSource.isPlaying);
        Frames(60);
        // After 60 frames the drone holds exactly closestDistance behind the runner.
        Assert.Equal(PlayerPosition.z - police.closestDistance, police.transform.position.z, 2);
        Assert.True(UI.policeWarning.blue.color.a > 0.5f || UI.policeWarning.red.color.a > 0.5f);

        // The drone leaves within 600 frames and the sirens stop with it. The red warning is gone
        // 30 frames later, and the runner is still alive.
        Assert.True(FramesUntil(() => !police.gameObject.activeSelf, 600));
        Assert.False(AudioController.Instance.sirensSource.isPlaying);
        Frames(30);
        Assert.False(UI.policeWarning.red.gameObject.activeSelf);
        Assert.NotEqual(PlayerState.DEAD, Player.playerState);
    }

    [Fact]
    public void ASecondStumbleWhileSlowedIsCaught()
    {
        StartAfterTutorial();
        EmptyStreet();
        Play();
        Player.Stumble(true);
        Frames(30);

        Player.Stumble(true);
        Frames(2);
        Assert.Equal(PlayerState.DEAD, Player.playerState);
        Assert.False(Player.policeDrone.GetComponent<Animator>().enabled);
        float droneY = Host.Find("Drone").transform.position.y;
        Frames(10);
        // With its Animator off, the drone climbs more than 1 in ten frames.
        Assert.True(Host.Find("Drone").transform.position.y > droneY + 1f);
    }
}
