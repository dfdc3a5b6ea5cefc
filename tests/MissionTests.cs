/*
 * Checks missions. RunMission saves the current mission and its requested progress before Start.
 * Each test then performs a deed and reads the static CURRENT_MISSION and CURRENT_PROGRESS.
 * Covered are progress for each of the twelve missions, the one-time reward and the draw of the
 * next mission, and progress saved on quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    void RunMission(int mission, float requested)
    {
        PlayerPrefs.SetInt("CurrentMission", mission);
        PlayerPrefs.SetFloat("RequestedProgress", requested);
        StartAfterTutorial();
        EmptyStreet();
        Play();
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    [InlineData(9)]
    [InlineData(10)]
    [InlineData(11)]
    public void EachMissionCountsItsOwnDeed(int mission)
    {
        // A request of 100000 keeps the mission from completing, so progress can only grow and the
        // mission index must stay.
        RunMission(mission, 100000f);
        float before = MissionsController.CURRENT_PROGRESS;
        // Each case does the one action its mission counts. Mission 0 has no case, because running
        // during the 20 frames below already adds distance.
        switch (mission)
        {
            case 1: PlacePickup(Spawning.GetNextFreeCoin(), 0f, 3f); break;
            case 2: Player.Stumble(true); break;
            case 3: PlaceAhead(Object.Instantiate(Spawning.prefabOfObstacleJump), 0f, 6f); Swipe(0f, 1f); break;
            case 4: Swipe(0f, 1f); break;
            case 5: Swipe(0f, -1f); break;
            case 6: PlaceAhead(Object.Instantiate(Spawning.prefabOfObstacleSlide), 0f, 6f); Swipe(0f, -1f); break;
            case 7: Player.StartDestroying(); Frames(120); break;
            case 8: PlacePickup(Spawning.GetNextFreeBattery(), 0f, 3f); break;
            case 9: for (int i = 0; i < 3; i++) Player.AddBatteryPart(); break;
            // Surfing gets 40 frames to start, and the baseline is taken after them, so only the
            // 20 frames that follow are measured.
            case 10: Player.StartSurfing(); Frames(40); before = MissionsController.CURRENT_PROGRESS; break;
            case 11: Player.StartFlying(); break;
        }
        Frames(20);

        Assert.True(MissionsController.CURRENT_PROGRESS >= before + 1f);
        Assert.Equal(mission, MissionsController.CURRENT_MISSION);
    }

    [Fact]
    public void ADoneMissionPaysOnceThenTheNextIsDrawn()
    {
        // A request of 1 makes a single swipe up complete mission 4.
        RunMission(4, 1f);
        Assert.Equal("Jump 1 times", UI.missionText.text);
        Swipe(0f, 1f);
        Frames(1);

        Assert.True(UI.completedMissionIcon.activeSelf);
        Assert.Equal(50, UI.coinsCollected);
        Assert.Equal("50", UI.coinsText.text);
        Assert.Equal("achievementDone", AudioController.Instance.soundsSource.lastPlayed.name);
        // The second jump 40 frames later must leave the count at 50, so the reward is paid only
        // once.
        Frames(40);
        Swipe(0f, 1f);
        Frames(10);
        Assert.Equal(50, UI.coinsCollected);

        // After 60 more frames a different mission is drawn with progress back to 0. Its requested
        // count, read by joining all digits of the text, is one of the listed values.
        Frames(60);
        Assert.NotEqual(4, MissionsController.CURRENT_MISSION);
        Assert.Equal(0f, MissionsController.CURRENT_PROGRESS, 0);
        Assert.False(UI.completedMissionIcon.activeSelf);
        Assert.DoesNotContain("Jump 1 times", UI.missionText.text);
        int requested = int.Parse(new string(UI.missionText.text.Where(char.IsDigit).ToArray()));
        Assert.Contains(requested, new[] { 2, 3, 4, 5, 9, 10, 12, 15, 20, 30, 50, 100, 150, 200, 300, 500, 600, 750, 900, 1000, 1200 });
    }

    [Fact]
    public void MissionProgressIsSavedOnQuitAndRestoredAtTheNextStart()
    {
        // Mission 0 asks for 1500, and the game runs 60 frames before quitting, which saves the
        // progress.
        RunMission(0, 1500f);
        Frames(60);
        float progress = MissionsController.CURRENT_PROGRESS;
        Host.Quit();

        Start();
        Assert.Equal(0, MissionsController.CURRENT_MISSION);
        Assert.Equal(progress, MissionsController.CURRENT_PROGRESS);
        Game.AreYouSureMenu();
        Game.PlayGame();
        // The text shows what remains: progress 40.7 would give 1500 - 40 = 1460, so Run 1460
        // meters.
        Assert.Equal("Run " + (1500 - (int)progress) + " meters", UI.missionText.text);
    }
}
