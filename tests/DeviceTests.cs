/*
 * Sets the graphics device name or the screen size before Start, then checks the quality and
 * layout choices the game derives from them. It also drives the shop accessory list to a slot and
 * checks how it slides there.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : GameTest
{
    [Theory]
    [InlineData("Adreno (TM) 320", 110f, 120f)]
    [InlineData("Adreno (TM) 640", 195f, 190f)]
    [InlineData("Mali-T624", 110f, 120f)]
    [InlineData("Mali-400 MP4", 195f, 190f)]
    [InlineData("PowerVR SGX 544MP", 110f, 120f)]
    [InlineData("NVIDIA Tegra", 195f, 190f)]
    public void TheGraphicsDeviceChoosesTheQuality(string gpu, float backgroundZ, float farClip)
    {
        // Each device name leads to one of two pairs of background z and far clip plane: 110 and
        // 120, or 195 and 190.
        SystemInfo.graphicsDeviceName = gpu;
        Start();

        Assert.Equal(backgroundZ, Host.Find("Background").transform.position.z, 3);
        Assert.Equal(farClip, Camera.main.farClipPlane);
    }

    [Theory]
    [InlineData(1536, 2048, 0.7f, 6.18f, 2.2f, -3.61f)]
    [InlineData(768, 1024, 0.7f, 6.18f, 2f, -3.89f)]
    [InlineData(1200, 1920, 0.9f, 7.72f, 1f, 0f)]
    [InlineData(1080, 1920, 1f, 7f, 3f, 0f)]
    [InlineData(750, 1334, 1f, 7f, 3f, 0f)]
    public void TheUIFitsTheScreen(int width, int height, float scale, float ingameY, float missionY, float tapToPlayY)
    {
        Screen.width = width;
        Screen.height = height;
        Start();

        // The frame rate is set to 30 for every screen size listed.
        Assert.Equal(30, Application.targetFrameRate);
        // The shop, the settings and the in-game UI all share one scale per screen size: 0.7, 0.9
        // or 1 in the rows.
        Assert.Equal(scale, Host.Find("Shop").transform.localScale.x, 3);
        Assert.Equal(scale, Host.Find("Settings").transform.localScale.x, 3);
        Assert.Equal(scale, UI.ingameUI.transform.localScale.x, 3);
        Assert.Equal(ingameY, UI.ingameUI.transform.localPosition.y, 3);
        Assert.Equal(missionY, Host.Find("MissionWindow").transform.localPosition.y, 3);
        Assert.Equal(tapToPlayY, LanguageController.Instance.tapToPlayText.transform.localPosition.y, 3);
    }

    [Fact]
    public void TheShopListSlidesToTheChosenSlotAndSnaps()
    {
        Start();
        Transform list = Host.Find("Accessories").transform;

        list.GetComponent<ScrollInShopForAccesories>().SetTargetPosition(3);
        Frames(2);
        // After two frames the list is strictly short of its slot at x -6, so the move is gradual.
        // Four more frames reach the exact target.
        Assert.InRange(list.localPosition.x, -5.9f, -0.1f);
        Frames(4);
        Assert.Equal(new Vector3(-6f, 1f, 2f).ToString(), list.localPosition.ToString());
    }
}
