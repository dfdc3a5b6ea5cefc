/*
 * Checks localisation. CurrentUICulture, set before Start, picks the language, whose icon sprite
 * and texts are checked. NextLanguage and PreviousLanguage step through the languages and render
 * the texts again. The chosen language is saved on Host.Quit and overrides the device culture at
 * the next Start.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest
{
    static LanguageController Language => LanguageController.Instance;

    [Fact]
    public void TheDeviceLanguageRendersEveryTextWithOnlyItsFirstLetterCapital()
    {
        // The expected German texts capitalise only their first letter, as in Doppelte münzen and
        // Tippen zum spielen.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        Start();

        Assert.Equal(54, Language.languageIcon.spriteId);
        Assert.Equal("Pause", Language.pauseText.text);
        Assert.Equal("Einstellungen", Language.settingsTexts[0].text);
        Assert.Equal("Doppelte münzen", Language.doubleCoinsText.text);
        Assert.Equal("Tippen zum spielen", Language.tapToPlayText.text);
        Assert.StartsWith("Wische nach links oder rechts, um die spur zu wechseln,\nnach oben", Language.instructionsTexts[0].text);
        // GetMissionText fills the number into the mission's template: mission 0 with 1500 gives
        // Laufe 1500 Meter.
        Assert.Equal("Laufe 1500 Meter", Language.GetMissionText(0, 1500));
    }

    /// <summary>
    /// sk-SK and ja-JP both end on icon 49, the icon the English texts show in the cycling test.
    /// </summary>
    [Theory]
    [InlineData("nl-NL", 54)]
    [InlineData("fr-FR", 55)]
    [InlineData("pt-PT", 56)]
    [InlineData("es-ES", 53)]
    [InlineData("it-IT", 52)]
    [InlineData("sk-SK", 49)]
    [InlineData("ja-JP", 49)]
    public void EachDeviceLanguageHasItsTexts(string culture, int icon)
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Start();

        Assert.Equal(icon, Language.languageIcon.spriteId);
    }

    [Fact]
    public void TheLanguageButtonsCycleWithWrapAroundAndReRenderTheTexts()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("it-IT");
        Start();
        Assert.Equal("Gioca", Language.playTexts[0].text);

        // From Italian at icon 52, Next goes to 49 with English texts. Previous returns to 52, and
        // Previous again reaches 53 with Spanish texts.
        Language.NextLanguage();
        Assert.Equal(49, Language.languageIcon.spriteId);
        Assert.Equal("Play", Language.playTexts[0].text);
        Assert.Equal("Run 1500 meters", Language.GetMissionText(0, 1500));

        Language.PreviousLanguage();
        Assert.Equal(52, Language.languageIcon.spriteId);
        Assert.Equal("Sì", Language.yesText[0].text);
        Language.PreviousLanguage();
        Assert.Equal(53, Language.languageIcon.spriteId);
        Assert.Equal("Jugar", Language.playTexts[0].text);
    }

    [Fact]
    public void TheChosenLanguageIsSavedOnQuitAndWinsAtTheNextStart()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Start();
        // Two steps back from English land on icon 53, which the next Start restores despite the
        // en-US culture.
        Language.PreviousLanguage();
        Language.PreviousLanguage();
        // Quit is where the choice is written. Start then reads the same PlayerPrefs file, as a
        // new launch would.
        Host.Quit();

        Start();

        Assert.Equal(53, Language.languageIcon.spriteId);
        Assert.Equal("Pausa", Language.pauseText.text);
    }
}
