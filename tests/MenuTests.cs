/*
 * Drives the menu scenes through the host with clicks at points on the 960 by 640 screen that
 * PlayerFixture sets. It checks the scene that loaded, what the last GUI frame drew, the host's
 * log, and the static state of the menu scripts, the inventory, billing and ads. Many tests wait a
 * little over a second after a click before reading the scene, because the change is expected only
 * after that delay. Billing fails in these runs, so paid purchases end with an error text and
 * leave the inventory as it was. The last tests call the native bridge and the start-up properties
 * without going through any menu.
 */
using System.Collections;
using com.privetro.jaldavelvsgalmezo;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs, each run through the Player's scenes and the engine loop as a player would.</summary>
public class MenuTests : PlayerFixture
{
	[Fact]
	public void SplashHidesTheAdLoadsTextsAndGoesThroughLoadingToTheMainMenu()
	{
		// The language is set before the splash starts, so it loads the Spanish texts, coded es.
		Application.systemLanguage = SystemLanguage.Spanish;
		Start("splash");
		Assert.True(AdManager.initialized);
		Assert.False(AdManager.visible);
		Assert.Equal("es", Multilanguage.s_currentLang);
		Assert.True(Shows("splash_first"));

		// After 8.1 the second splash picture shows. Sixteen more pass through the loading scene,
		// which the log must show before the main menu, and then the ad becomes visible.
		Host.Wait(8.1f);
		Assert.True(Shows("splash_second"));
		Host.Wait(16f);

		Assert.Equal("mainMenu", Scene);
		Assert.True(Log.IndexOf("scene loading") < Log.IndexOf("scene mainMenu"));
		Assert.True(AdManager.visible);
	}

	[Fact]
	public void LoadingShowsALocalizedTipOverTheLanguageBackgroundThenLoadsTheNextScene()
	{
		Application.systemLanguage = SystemLanguage.Spanish;
		// nextLevel names the scene that loading moves on to. The test loads the loading scene
		// itself and runs a single frame.
		loadingScript.nextLevel = "shopMenu";
		Host.Start("splash", m_log);
		PlayerLoop.LoadLevel("loading");
		PlayerLoop.Frame();

		Assert.True(Shows("Background_Tip_Spanish"));
		string[] english = { "Drag from the ball to the goal to shoot.", "Draw a curve to bend the ball around the wall.", "Hit the targets in the goal to earn coins." };
		// Some drawn text must be non-empty and not one of the three English tips, so the tip came
		// from the Spanish texts.
		Assert.Contains(GUI.LastFrame, c => c.text != null && c.text.Length > 0 && System.Array.IndexOf(english, c.text) < 0);
		Assert.Equal("shopMenu", Scene);
	}

	[Fact]
	public void MainMenuButtons()
	{
		Start("mainMenu");
		// The left button writes a page address to the log. The right column toggles music and
		// then sound, and each pair of clicks restores the setting.
		Host.Click(62, 185);
		Assert.Contains("http://www.facebook.com/ExampleLeague", Log);
		Host.Click(900, 185);
		Assert.False(gameState.isMusicActive());
		Assert.False(MusicScript.m_musicAudio.isPlaying);
		Host.Click(900, 185);
		Assert.True(gameState.isMusicActive());
		Host.Click(900, 276);
		Assert.False(gameState.isSoundActive());
		Assert.True(Shows("m_soundTextureOff"));
		Host.Click(900, 276);

		// The centre button goes to the tutorial with s_loadGame set, because level one has no
		// best score yet.
		Host.Click(480, 250);
		Host.Wait(1.1f);
		Assert.Equal("tutorial", Scene);
		Assert.True(TutorialScript.s_loadGame);
	}

	[Fact]
	public void MainMenuPlayGoesToThePlayMenuOnceLevelOneHasABestScoreAndTheCupOnceLevel18HasStars()
	{
		Start("mainMenu");
		Assert.DoesNotContain(GUI.LastFrame, c => c.image == "m_goldCup");
		// Level one gets a best score, so Play leads to the play menu. Level 18 with 3 stars and
		// all the others with 2 should give silver, since the fewest stars on any level is 2.
		Inventory.m_levels[0].setBestScore(100);
		Inventory.m_levels[17].setLock(false);
		Inventory.m_levels[17].setStars(3);
		for (int i = 0; i < 17; i++) Inventory.m_levels[i].setStars(2);
		// The main menu is loaded again so it shows the changed levels.
		PlayerLoop.LoadLevel("mainMenu");
		PlayerLoop.Frame();
		Assert.True(Shows("m_silverCup"));

		Host.Click(480, 250);
		Host.Wait(1.1f);
		Assert.Equal("playMenu", Scene);

		PlayerLoop.LoadLevel("mainMenu");
		// The cup at the top right opens the end scene, and its click returns to the main menu
		// after the delay.
		Host.Click(880, 40);
		Assert.Equal("endScene", Scene);
		Assert.True(Shows("SILVER CUP"));
		Host.Click(480, 320);
		Host.Wait(1.1f);
		Assert.Equal("mainMenu", Scene);
	}

	[Fact]
	public void TutorialTurnsAPageATapThenGoesBackToTheMenuItCameFrom()
	{
		Start("mainMenu");
		// Opened from the main menu, the tutorial has s_loadGame false, so after its pages it
		// returns to the main menu rather than starting a game.
		Host.Click(900, 456);
		Host.Wait(1.1f);
		Assert.False(TutorialScript.s_loadGame);
		Assert.True(Shows("tutorial_1"));
		Host.Click(480, 320);
		Assert.True(Shows("tutorial_2"));
		Host.Click(480, 320);
		Host.Click(480, 320);
		Host.Wait(1.1f);
		Assert.Equal("mainMenu", Scene);
	}

	[Fact]
	public void InfoScreenShowsTheCopyrightAndHomeGoesBack()
	{
		Start("mainMenu");
		Host.Click(900, 367);
		Host.Wait(1.1f);
		Assert.Equal("infoScene", Scene);
		Assert.Contains(GUI.LastFrame, c => c.text != null && c.text.StartsWith("Copyright"));
		Host.Click(70, 50);
		Host.Wait(1.1f);
		Assert.Equal("mainMenu", Scene);
	}

	[Fact]
	public void PlayMenuPicksASideAndLevelSelectionStartsOnlyUnlockedLevels()
	{
		Start("playMenu");
		// The play menu shows 500, the money of a fresh save.
		Assert.True(Shows("500"));
		// The right-hand side sets s_isObvetraSelected and opens level selection.
		Host.Click(660, 320);
		Host.Wait(1.1f);
		Assert.True(playMenuScript.s_isObvetraSelected);
		Assert.Equal("levelSelectionMenu", Scene);

		// The second level is locked in a fresh save, so its click changes nothing. The first
		// level loads inGame through the loading scene, with m_level 0.
		Host.Click(290, 170);
		Host.Wait(1.1f);
		Assert.Equal("levelSelectionMenu", Scene);

		Host.Click(170, 170);
		Host.Wait(1.1f);
		Assert.Equal("inGame", Scene);
		Assert.Equal(0, gameState.m_level);
		Assert.Contains("scene loading", Log);

		Start("playMenu");
		// Picking the left side clears the flag again.
		Host.Click(300, 320);
		Assert.False(playMenuScript.s_isObvetraSelected);
	}

	[Fact]
	public void ShopSellsTheFullVersionThroughBillingWhichEndsUnpaid()
	{
		Start("shopMenu");
		// Buying the full version asks for confirmation. Confirming sends item index 4 to billing,
		// which fails, so the full app stays unbought.
		Host.Click(740, 415);
		Assert.True(Shows("Confirm"));
		Host.Click(259, 336);
		Host.Wait(0.5f);
		Assert.True(Shows("Sorry, there was a problem. Please try again later."));
		Assert.False(Inventory.m_fullApp);
		Assert.Equal(4, FreeKicksActivity.lastItemIndex);
	}

	[Fact]
	public void BuyItemMenuBuysSelectsAndRefusesWithoutEnoughCoinsThenTheSaveKeepsIt()
	{
		// The item type is set before the scene starts, so the menu lists boots.
		buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_SHOES;
		Start("buyItemMenu");
		// These boots cost 400 of the fresh save's 500 coins: 100 are left, and the boots become
		// selected.
		Host.Click(270, 325);
		Host.Click(259, 336);
		Assert.True(Shows("Congratulations! You have bought the item"));
		Assert.Equal(100, Inventory.m_money);
		Assert.Equal("boots_speed_icon", Inventory.getSelected(ITEM_TYPE.ITEM_TYPE_SHOES).m_imgName);

		// A click off the dialog closes it. The boots lower down cost more than the 100 left, so
		// that purchase is refused.
		Host.Click(500, 600);
		Host.Click(270, 455);
		Host.Click(259, 336);
		Assert.True(Shows("Sorry, you don't have enough coins"));

		Host.Click(500, 600);
		// Clicking the owned standard boots selects them without buying anything.
		Host.Click(270, 195);
		Host.Wait(0.1f);
		Assert.Equal("boots_standard_icon", Inventory.getSelected(ITEM_TYPE.ITEM_TYPE_SHOES).m_imgName);

		// Starting the splash again reloads the save, which shows that the money and the selection
		// were written.
		Start("splash");
		Assert.Equal(100, Inventory.m_money);
		Assert.Equal("boots_standard_icon", Inventory.getSelected(ITEM_TYPE.ITEM_TYPE_SHOES).m_imgName);
	}

	[Fact]
	public void CoinPacksGoThroughBillingAndTheFreePackThroughTheOfferWall()
	{
		buyItemMenu.s_type = ITEM_TYPE.ITEM_TYPE_COINS;
		Start("buyItemMenu");
		// The paid pack goes to billing with index 1 and fails, leaving the 500 coins.
		Host.Click(270, 455);
		Host.Wait(0.5f);
		Assert.Equal(1, FreeKicksActivity.lastItemIndex);
		Assert.True(Shows("Sorry, there was a problem. Please try again later."));
		Assert.Equal(500, Inventory.m_money);

		Host.Click(500, 600);
		int shown = Announcements.wallShown;
		// The free pack opens the offer wall once. The 250 points granted reach the money after
		// the dialog is closed: 500 plus 250 gives 750.
		Host.Click(270, 195);
		Assert.Equal(shown + 1, Announcements.wallShown);
		Announcements.grantPoints(250);
		Host.Click(500, 600);
		Assert.Equal(750, Inventory.m_money);
	}

	[Fact]
	public void TeamKitsStoreOpensTheKitsOfTheSidePicked()
	{
		// With goalkeeper mode set, the side picked opens that side's keeper kits in buyItemMenu.
		storeTeamSelectionScript.s_goalKeeperMode = true;
		Start("storeTeamSelection");
		Host.Click(660, 320);
		Host.Wait(1.1f);
		Assert.Equal("buyItemMenu", Scene);
		Assert.Equal(ITEM_TYPE.ITEM_TYPE_KITS_GK_OBVETRA_TEAM, buyItemMenu.s_type);
		Assert.True(Shows("Obvetra_GK_Kit1_icon"));
	}

	[Fact]
	public void ChineseTextsAndLabelTextures()
	{
		// In Chinese the language code is ch, and the first control drawn holds the localized text
		// for SHOP rather than SHOP itself.
		Application.systemLanguage = SystemLanguage.Chinese;
		Start("shopMenu");
		Assert.Equal("ch", Multilanguage.s_currentLang);
		Assert.False(Shows("SHOP"));
		Assert.Equal(Multilanguage.getLocalizedString("SHOP"), GUI.LastFrame[0].text);
	}

	[Fact]
	public void AnnouncementCloseButtonReturnsToTheMainMenu()
	{
		// Play sets the announcement text and opens its scene. It then prints the screen, clicks,
		// prints again and clicks the close button. The text must sit in its box, and the last
		// screen printed is still the announcements before the close leads to the main menu.
		string shown = Play("--announcement", "Cup final on Sunday", "--scene", "announcements", "show", "click", "480", "320", "show", "click", "890", "492");
		Assert.Contains("(x:44, y:332, w:888, h:150) \"Cup final on Sunday\"", shown);
		Assert.Contains("screen of announcements", shown.Substring(shown.LastIndexOf("screen of")));
		Assert.Equal("mainMenu", Scene);
	}

	[Fact]
	public void StartUpPropertiesReachTheNativeSideThroughTheCustomizer()
	{
		// The received properties are cleared first, so only the splash start can fill them. They
		// must pass through the shared customizer instance and carry landscape orientation.
		FreeKicksActivity.receivedProperties = null;
		Start("splash");
		Assert.Same(Jalsato.Unity.OFPropertiesCustomization.Instance, Jalsato.Unity.Properties.PropertiesCustomizer);
		Assert.Equal("landscape", FreeKicksActivity.receivedProperties["orientation"]);
	}

	[Fact]
	public void NativeCallbacksReachTheirEventsWithConvertedArguments()
	{
		// The first callback's text and table reach their event converted. The second's argument
		// is not a table and arrives as null. The third has no handler and is only logged.
		Hashtable info = new Hashtable { { "kind", "reminder" } };
		Host.NativeCallback("localNotificationAvailable", new ArrayList { "true", info }, m_log);
		Host.NativeCallback("C2DMMessageReceived", new ArrayList { "not a table" }, m_log);
		Host.NativeCallback("unknown", new ArrayList(), m_log);

		Assert.Contains("localNotificationAvailable: whileAwake=True info={kind=reminder}", Log);
		Assert.Contains("C2DMMessageReceived: null", Log);
		Assert.Contains("no handler for native message unknown", Log);
	}
}
