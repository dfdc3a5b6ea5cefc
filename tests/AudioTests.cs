/*
 * Checks AudioController.Instance: the music and sounds buttons with their icons, keeping those
 * settings across restarts, and effect sounds during a run. Each restart calls Start from the
 * GameTest base again and then reads which sources are muted.
 */
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    static AudioController Audio => AudioController.Instance;

    [Fact]
    public void TheButtonsToggleMusicAndTheFiveEffectSourcesWithTheirIcons()
    {
        Start();

        Audio.ChangeMusicSetting();
        Assert.True(Audio.musicSource.mute);
        Assert.False(Audio.soundsSource.mute);
        // The icon shows sprite 51 while muted and 50 while playing.
        Assert.Equal(51, Audio.musicIcons[0].spriteId);
        Audio.ChangeSoundsSetting();
        // One sounds toggle mutes all five effect sources but leaves music alone.
        Assert.True(Audio.soundsSource.mute && Audio.magnetSource.mute && Audio.lietanieSource.mute && Audio.sirensSource.mute && Audio.surfSource.mute);
        Assert.Equal(51, Audio.soundsIcons[0].spriteId);
        Audio.ChangeSoundsSetting();
        Assert.False(Audio.soundsSource.mute || Audio.magnetSource.mute || Audio.lietanieSource.mute || Audio.sirensSource.mute || Audio.surfSource.mute);
        Assert.Equal(50, Audio.soundsIcons[0].spriteId);
    }

    [Fact]
    public void TheSettingsAreSavedOnFocusLossAndRestoredAtTheNextStart()
    {
        Start();
        Audio.ChangeMusicSetting();
        Audio.ChangeSoundsSetting();
        Host.Focus(false);

        // The mutes saved on focus loss must be back after the restart.
        Start();
        Assert.True(Audio.musicSource.mute);
        Assert.True(Audio.surfSource.mute);
        Assert.Equal(51, Audio.musicIcons[0].spriteId);
        Audio.ChangeMusicSetting();
        // Quitting with music switched back on must also be saved: the next start has music on and
        // effects still muted.
        Host.Quit();

        Start();
        Assert.False(Audio.musicSource.mute);
        Assert.True(Audio.soundsSource.mute);
    }

    [Fact]
    public void AMovingBusSoundsOnlyWhileEffectsAreOn()
    {
        StartAfterTutorial();
        Audio.ChangeSoundsSetting();
        Play();
        Assert.True(FramesUntil(() => Spawning.listCurrentPatterns.Count > 1, 150));
        Frames(20);

        // With effects off, no active bus may have its bus sound enabled.
        Assert.All(Spawning.poolOfMovingBuses, bus => Assert.False(bus.activeSelf && bus.GetComponent<BusMovingScript>().busSound.enabled));
        Player.PlayerDie(true);
        // Dying plays the clip named resultIn on the music source.
        Assert.Equal("resultIn", Audio.musicSource.lastPlayed.name);
    }
}
