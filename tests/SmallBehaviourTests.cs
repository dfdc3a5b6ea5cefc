/*
 * Checks small per-frame behaviours. The tap-to-play text pulses between scales 0.95 and 1, the
 * propeller turns, and the skyline keeps its lead on the runner. The alpha setter components push
 * their alpha to a tk2d sprite and to a TextMeshPro text. A shot flies forward and switches itself
 * off after a while.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class SmallBehaviourTests : GameTest
{
    [Fact]
    public void TheSceneryAndHudKeepMoving()
    {
        StartAfterTutorial();
        EmptyStreet();
        Transform tapToPlay = LanguageController.Instance.tapToPlayText.transform;
        Transform propeller = Host.Find("Propeller").transform;
        Frames(5);
        float scale = tapToPlay.localScale.x;
        Quaternion spin = propeller.localRotation;
        Frames(5);
        Assert.InRange(tapToPlay.localScale.x, 0.95f, 1f);
        Assert.NotEqual(scale, tapToPlay.localScale.x);
        Assert.NotEqual(spin.y, propeller.localRotation.y);

        Play();
        Transform skyline = Host.Find("Skyline").transform;
        float lead = skyline.position.z - PlayerPosition.z;
        Frames(30);
        // The skyline's distance ahead of the runner stays the same, to two places, over 30 frames
        // of running.
        Assert.Equal(lead, skyline.position.z - PlayerPosition.z, 2);
    }

    [Fact]
    public void TheAlphaSettersFadeTheirSpriteAndText()
    {
        Start();
        AlphaSpriteController blackOut = Host.Find("BlackOut").GetComponent<AlphaSpriteController>();
        TextMeshPro bonus = LanguageController.Instance.bonusText;
        Frames(1);
        Assert.Equal(0f, blackOut.GetComponent<tk2dSprite>().color.a);

        blackOut.alpha = 0.5f;
        bonus.GetComponent<AlphaTextMeshProSetter>().alpha = 0.3f;
        // Each setter applies its new alpha within one frame.
        Frames(1);
        Assert.Equal(0.5f, blackOut.GetComponent<tk2dSprite>().color.a);
        Assert.Equal(0.3f, bonus.color.a);
    }

    [Fact]
    public void AShotFliesAheadAndExpires()
    {
        StartAfterTutorial();
        GameObject shot = PlaceAhead(Spawning.GetNextShot(), 0f, 5f);
        float z = shot.transform.position.z;

        Frames(30);
        // Thirty frames move the shot 60 forward, 2 per frame. It turns itself off between 590 and
        // 610 from where it started, about 300 frames at that pace.
        Assert.Equal(z + 60f, shot.transform.position.z, 0);
        Assert.True(FramesUntil(() => !shot.activeSelf, 300));
        Assert.InRange(shot.transform.position.z, z + 590f, z + 610f);
    }
}
