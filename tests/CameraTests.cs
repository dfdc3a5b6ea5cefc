/*
 * Checks where the camera rig sits relative to what it follows. On an empty street it follows the
 * runner and drops while a tunnel platform is near. During StartDestroying it follows the drone.
 * After a death the main camera's local offset shakes and then settles.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
    static Transform Rig => Host.Find("CameraRig").transform;

    [Fact]
    public void TheCameraFollowsTheRunnerAndDropsInsideTunnels()
    {
        StartAfterTutorial();
        EmptyStreet();
        Play();
        Frames(30);
        // The last argument is decimal places: the rig trails the runner by 8 on z to two places
        // and sits at y -3.5 to one place.
        Assert.Equal(PlayerPosition.z - 8f, Rig.position.z, 2);
        Assert.Equal(-3.5f, Rig.position.y, 1);

        GameObject tunnel = Spawning.GetNexFreeTunelStreetPlatform();
        tunnel.transform.position = new Vector3(0f, -7.61f, PlayerPosition.z + 40f);
        tunnel.SetActive(true);
        Frames(60);
        // A tunnel platform placed 40 ahead sets IS_DOWN within 60 frames, with the rig at y -4.7.
        // The flag clears again within 100 more frames.
        Assert.True(CameraFollowScript.IS_DOWN);
        Assert.Equal(-4.7f, Rig.position.y, 1);
        Assert.True(FramesUntil(() => !CameraFollowScript.IS_DOWN, 100));
    }

    [Fact]
    public void TheCameraFollowsTheDroneInDroneRageAndShakesOnHits()
    {
        StartAfterTutorial();
        EmptyStreet();
        Play();
        Player.StartDestroying();
        Frames(60);
        Transform drone = Host.Find("Drone").transform;
        Assert.InRange(drone.position.z - Rig.position.z, 3f, 12f);
        Assert.Equal(drone.position.y + 3f, Rig.position.y, 0);
        Assert.Equal(4f, drone.position.y, 0);

        Player.PlayerDie(true);
        Frames(3);
        // The shake shows as a nonzero local offset three frames after death, and the offset is
        // back to zero 15 frames later.
        Assert.NotEqual(Vector3.zero.ToString(), Camera.main.transform.localPosition.ToString());
        Frames(15);
        Assert.Equal(Vector3.zero.ToString(), Camera.main.transform.localPosition.ToString());
    }
}
