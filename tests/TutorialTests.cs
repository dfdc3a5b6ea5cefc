/*
 * Walks the first-run tutorial by stepping frames until the player passes set z positions and
 * swiping at each stage, then checks checkpoint respawn and skipping.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// FramesUntil is capped at 400 frames; a false result makes the Assert.True around each call
    /// fail instead of waiting forever.
    /// </summary>
    static bool Reach(float z) => FramesUntil(() => PlayerPosition.z > z, 400);

    [Fact]
    public void TheFirstStartPlaysTheTutorialThroughItsFourStages()
    {
        Start();
        Play();
        Assert.True(Reach(-9f));
        Frames(1);
        GameObject tutorial = Spawning.poolOfTutorialPatterns[0];
        Assert.True(tutorial.activeSelf);
        Assert.Equal(40f, tutorial.transform.position.z, 3);

        Assert.True(Reach(51f));
        Frames(20);
        Assert.Equal(0.6f, Time.timeScale, 2);
        Swipe(1f, 0f);
        Assert.True(Reach(82f));
        Assert.True(FramesUntil(() => Time.timeScale == 1f, 10));
        // The checkpoint is stored after the right-lane stage, at x 3 and z 82.
        Assert.Equal(new Vector3(3f, 0f, 82f).ToString(), Player.positionForRespawnInTutorial.ToString());
        Assert.True(Reach(92f));
        Swipe(-1f, 0f);
        Assert.True(Reach(143f));
        Swipe(0f, 1f);
        Assert.True(Reach(186f));
        Swipe(0f, -1f);
        Assert.True(Reach(206f));
        Frames(2);

        Assert.False(PlayerController.TUTORIAL_ON);
        Assert.Equal(PlayerState.NONE, Player.playerState);
        Assert.False(Spawning.starterPlatform.activeSelf);
        // The text shows the 1500-meter mission minus progress already made, truncated to whole
        // meters.
        Assert.Equal("Run " + (1500 - (int)MissionsController.CURRENT_PROGRESS) + " meters", UI.missionText.text);
        Host.Quit();
        // Starting again after quitting keeps the tutorial off, so completion outlasts the
        // session.
        Start();
        Assert.False(PlayerController.TUTORIAL_ON);
    }

    [Fact]
    public void DyingInTheTutorialBlacksOutAndRespawnsAtTheLastCheckpoint()
    {
        Start();
        Play();
        Assert.True(Reach(51f));
        Swipe(1f, 0f);
        Assert.True(Reach(82f));
        // Unlike the first test, no left swipe follows at z 92, so the player runs on and dies.
        Assert.True(FramesUntil(() => Player.playerState == PlayerState.DEAD, 200));

        Assert.True(FramesUntil(() => Player.playerState != PlayerState.DEAD, 40));
        // y is taken from the live position, so only x and z are checked against the checkpoint.
        Assert.Equal(new Vector3(3f, PlayerPosition.y, 82f).ToString(), PlayerPosition.ToString());
        Assert.True(Player.playerRunning);
        Assert.True(PlayerController.TUTORIAL_ON);
    }

    [Fact]
    public void SkippingTheTutorialGoesToTheMainMenu()
    {
        Start();
        Play();
        Frames(30);
        Game.AreYouSureMenu();

        Assert.False(PlayerController.TUTORIAL_ON);
        Assert.Equal(CurrentScreen.MAIN_MENU, UI.currentScreen);
        Assert.Equal(-12.93f, PlayerPosition.z, 3);
    }
}
