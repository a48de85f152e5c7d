/*
 * Checks the mechanisms under the menus: clicks mapped through the GUI scale, scene loads that
 * keep objects marked to stay, and screen orientation. It also covers the analytics session around
 * a pause, language-specific textures, and localized lookup with its fallback. The command-line
 * tests run Play with a list of steps and pull values out of its printout with a regular
 * expression.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules the menu jobs rest on: clicks through the GUI's scale matrix, scene loads, localized lookups.</summary>
public class RuleTests : PlayerFixture
{
	[Fact]
	public void ClicksLandOnButtonsThroughTheScaleMatrixOnABiggerScreen()
	{
		// On a 1920 by 1280 screen the GUI is scaled by 2. The 960 by 640 spot 480,250 misses the
		// play button, while 960,500 hits it and opens the tutorial.
		Screen.width = 1920;
		Screen.height = 1280;
		Start("mainMenu");
		Host.Click(480, 250);
		Host.Wait(1.1f);
		Assert.Equal("mainMenu", Application.loadedLevelName);

		Host.Click(960, 500);
		Host.Wait(1.1f);
		Assert.Equal("tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void ALoadedSceneReplacesTheOldOneButKeepsTheObjectsMarkedToStay()
	{
		// The splash object goes with its scene, while the inventory and the music source are
		// kept, so the same inventory object comes back after the load.
		Start("splash");
		itemListScript inventory = Inventory;
		PlayerLoop.LoadLevel("mainMenu");

		Assert.Null(GameObject.Find("Splash"));
		Assert.NotNull(GameObject.Find("MainMenuScript"));
		Assert.Same(inventory, Inventory);
		Assert.NotNull(MusicScript.m_musicAudio);
	}

	[Fact]
	public void TheScreenTurnsWithTheDeviceOnlyForLandscapeReadings()
	{
		// A portrait reading leaves LandscapeRight in place, and only left and right readings turn
		// the screen.
		string shown = Play("--scene", "mainMenu", "turn", "right", "show", "turn", "portrait", "show", "turn", "left", "show");
		Assert.Equal(new[] { "LandscapeRight", "LandscapeRight", "LandscapeLeft" },
			Regex.Matches(shown, "orientation: (\\w+)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void TheAnalyticsSessionEndsInTheBackgroundAndStartsOnReturn()
	{
		// Pausing closes the session and resuming opens it again, in that order.
		string shown = Play("--scene", "mainMenu", "pause", "show", "resume", "show");
		Assert.Equal(new[] { "closed", "open" }, Regex.Matches(shown, "analytics session: (\\w+)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void LabelsTakeTheTextureOfTheLanguage()
	{
		Application.systemLanguage = SystemLanguage.Chinese;
		playMenuScript.s_isObvetraSelected = false;
		// With Chinese as the language, the ad board uses the texture named m_ch.
		Start("inGame");
		Assert.Equal("m_ch", GameObject.Find("adBoard").renderer.material.GetTexture("_MainTex").name);
	}

	[Fact]
	public void LocalizedLookupFallsBackToEnglish()
	{
		Assert.True(Multilanguage.loadTexts("es"));
		Assert.Equal("es", Multilanguage.s_currentLang);
		Assert.NotEqual("SHOP", Multilanguage.getLocalizedString("SHOP"));
		Assert.Equal("no such line", Multilanguage.getLocalizedString("no such line"));

		// A language with no texts returns false and keeps the Spanish texts. zh-Hans maps to ch,
		// a line with no translation comes back unchanged, and en restores English.
		Assert.False(Multilanguage.loadTexts("fr"));
		Assert.Equal("es", Multilanguage.s_currentLang);
		Assert.NotEqual("SHOP", Multilanguage.getLocalizedString("SHOP"));

		Assert.True(Multilanguage.loadTexts("zh-Hans"));
		Assert.Equal("ch", Multilanguage.s_currentLang);
		Assert.True(Multilanguage.loadTexts("en"));
		Assert.Equal("SHOP", Multilanguage.getLocalizedString("SHOP"));
	}
}
