/*
 * Drives the main menu and the world selection screen. It covers panel switching, the Back and
 * Escape keys, creating world names and saving them, loading into gameplay, rewarded videos and
 * their fallback panels, store and feedback links, and the remove-ads purchase flag. Ad, URL and
 * purchase calls are checked only through the lines they print. Tests that reach gameplay move
 * from the menu scene to the gameplay scene and check the managers that exist there.
 */
using System.Linq;
using BayatGames.SaveGamePro;
using LorneVex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
	/// <summary>
	/// Opens the name panel, types the name, submits it and closes the panel, in that order, which
	/// is the way the input field would add a world.
	/// </summary>
	static void AddWorld(string name)
	{
		var worlds = WorldSelectioManager.worldSelectioManager;
		worlds.ChangeWorldNamePanelState(true);
		worlds.inputFieldName.text = name;
		worlds.OnInputValueEnd();
		worlds.ChangeWorldNamePanelState(false);
	}

	[Fact]
	public void MainMenuNavigatesBetweenItsPanels()
	{
		var menu = MainMenuManager.instance;
		Assert.True(menu.mainMenuPanel.activeSelf);
		Assert.False(menu.playButton.interactable);
		// The menu starts with Play disabled, because no world has been picked yet, and with a
		// banner requested.
		Assert.Contains("[ConsoliAds] banner at placement 0", Printed);

		menu.OpenWorldSelectionPanel();
		Assert.True(menu.worldSelectionPanel.activeSelf);
		Assert.False(menu.mainMenuPanel.activeSelf);
		Assert.Contains("[ConsoliAds] interstitial at placement 1", Printed);
		menu.OpenMainMenuPanel();
		Assert.True(menu.mainMenuPanel.activeSelf);
		Assert.False(menu.worldSelectionPanel.activeSelf);

		// Back on the main menu opens the exit panel, and a second Back closes it again.
		menu.Back();
		Assert.True(menu.gameExitPanel.activeSelf);
		Assert.Contains("[ConsoliAds] interstitial at placement 3", Printed);
		menu.Back();
		Assert.True(menu.mainMenuPanel.activeSelf);
		Assert.False(menu.gameExitPanel.activeSelf);
		// Opening the exit panel is expected to hide the resource offer if it is showing.
		menu.OpenResourceOfferPanel();
		menu.OpenExitPanel();
		Assert.False(menu.resourceOfferPanel.activeSelf);
		Assert.True(menu.gameExitPanel.activeSelf);

		menu.EnableTapButton();
		Assert.True(menu.TapButton.gameObject.activeSelf);
		menu.OpenMoreAppsLink();
		Assert.Contains("[OpenURL] market://search?q=pub:Studio+One", Printed);
		menu.QuitApplication();
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void EscapeOpensTheResourceOfferOnlyFromTheMainMenu()
	{
		var menu = MainMenuManager.instance;
		menu.OpenWorldSelectionPanel();
		// Escape is ignored while the world list is open, and again right after Back has opened
		// the exit panel.
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame(0);
		Assert.False(menu.resourceOfferPanel.activeSelf);
		menu.OpenMainMenuPanel();
		menu.Back();
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame(0);
		Assert.False(menu.resourceOfferPanel.activeSelf);

		// Once the exit panel is closed and only the main menu shows, Escape opens the resource
		// offer.
		menu.Back();
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame(0);
		Assert.True(menu.resourceOfferPanel.activeSelf);
		Engine.Frame(0);
		menu.OpenExitPanel();
		Assert.False(menu.resourceOfferPanel.activeSelf);
	}

	[Fact]
	public void WorldsAreListedCreatedAndKeptOverARestart()
	{
		var worlds = WorldSelectioManager.worldSelectioManager;
		// The default world "My World" is listed before any world is added.
		Assert.Equal("My World", Row<Text>(Find("My World"), 0).text);
		worlds.CreateNewWorld();
		Assert.True(MainMenuManager.instance.createNewWorldRewardPanel.activeSelf);
		Assert.False(worlds.worldNamePanel.activeSelf);

		// Opening and then closing the name panel is expected to leave it shown together with a
		// prompt text, and the prompt hides on its own within 3 seconds.
		worlds.ChangeWorldNamePanelState(true);
		worlds.ChangeWorldNamePanelState(false);
		Assert.True(worlds.worldNamePanel.activeSelf);
		Assert.True(worlds.enterNameText.activeSelf);
		Wait(3);
		Assert.False(worlds.enterNameText.activeSelf);
		worlds.CloseNewWorldPanel();
		Assert.False(worlds.worldNamePanel.activeSelf);

		AddWorld("Castle");
		Assert.False(worlds.worldNamePanel.activeSelf);
		Assert.Equal("Castle", Row<Text>(worlds.worldContentPanel.transform.GetChild(1).gameObject, 0).text);
		Restart();
		worlds = WorldSelectioManager.worldSelectioManager;
		Assert.Equal(new[] { "My World", "Castle" }, worlds.voxelWorldsList.Select(w => w.worldName));
		Assert.Equal(2, worlds.worldContentPanel.transform.childCount);
		// With the world list empty, creating a world skips the reward panel and opens the name
		// panel directly, unlike the check at the start of the test.
		worlds.voxelWorldsList.Clear();
		worlds.CreateNewWorld();
		Assert.True(worlds.worldNamePanel.activeSelf);
	}

	[Fact]
	public void NewWorldIdsFollowTheDefaultWorldAndTheLastOneAfterARestart()
	{
		AddWorld("Castle");
		// The default world has ID 1 and each new world takes the last ID plus one, so after a
		// restart "Farm" gets 3 rather than restarting at 2.
		Assert.Equal(new[] { 1, 2 }, WorldSelectioManager.worldSelectioManager.voxelWorldsList.Select(w => w.ID));
		Restart();
		AddWorld("Farm");
		Assert.Equal(new[] { 1, 2, 3 }, WorldSelectioManager.worldSelectioManager.voxelWorldsList.Select(w => w.ID));
	}

	[Fact]
	public void ClickingAWorldEnablesPlayAndTheLoadOpensGamePlayAfterTenSeconds()
	{
		var menu = MainMenuManager.instance;
		menu.OpenWorldSelectionPanel();
		Find("My World").GetComponent<Button>().onClick.Invoke();
		Assert.Equal("My World", PrefsHandler.GetInstance().PLAYING_WORLD_NAME);
		Assert.True(menu.playButton.interactable);

		menu.playButton.onClick.Invoke();
		Assert.True(menu.loadingPanel.activeSelf);
		Assert.True(menu.nativeAdCanvas.activeSelf);
		// The progress bar reads 0.6 after 0.3 s and 0.9 after 9.9 s, and gameplay exists only
		// once the full 10 s have passed.
		Wait(0.3f);
		Assert.Equal(0.6f, menu.loadingProgressBar.fillAmount, 3);
		Wait(9.6f);
		Assert.Equal(0.9f, menu.loadingProgressBar.fillAmount, 3);
		Assert.True(GamePlayManager.instance == null);
		Wait(0.1f);
		Assert.True(menu == null);
		Assert.True(GamePlayManager.instance != null);
		// Entering gameplay leaves the world list saved under its own key.
		Assert.Equal(new[] { "My World" }, SaveGame.Load<VoxelWorld[]>("WoxelWorldSheet").Select(w => w.worldName));
	}

	[Fact]
	public void RewardedVideosGrantTheRewardOfTheirType()
	{
		var menu = MainMenuManager.instance;
		menu.CreateNewWorldReward();
		Assert.True(WorldSelectioManager.worldSelectioManager.worldNamePanel.activeSelf);
		menu.OpenResourceOfferPanel();
		menu.ShowResourceOfferVideo();
		Assert.False(menu.resourceOfferPanel.activeSelf);
		Assert.True(menu.mainMenuPanel.activeSelf);
		// The menu's resource video adds 3, 2, 1 to the seed 5, 4, 2, giving 8, 6, 3.
		Assert.Equal(new[] { 8, 6, 3 }, Quantities());

		Play();
		GamePlayManager.instance.GetExtraResources();
		Assert.Equal(new[] { 11, 8, 4 }, Quantities());
		GamePlayManager.instance.ShowOfferPanel(true);
		BluprintOfferManager.instance.DoubleReward();
		// In gameplay the extra-resource reward again adds 3, 2, 1 to make 11, 8, 4, and the
		// double reward gives 22, 16, 8 and closes the offer panel.
		Assert.Equal(new[] { 22, 16, 8 }, Quantities());
		Assert.False(GamePlayManager.instance.specialOfferPanel.activeSelf);
	}

	[Fact]
	public void WithNoVideoEachRewardedTypeOpensItsOwnPanel()
	{
		// Reopened with false; each reward type then opens its own no-ad panel, and no resources
		// change from the seed 5, 4, 2.
		Open("MainMenuScene", false);
		var menu = MainMenuManager.instance;
		menu.CreateNewWorldReward();
		Assert.True(menu.noAdPanel.activeSelf);
		Assert.False(WorldSelectioManager.worldSelectioManager.worldNamePanel.activeSelf);
		menu.OpenResourceOfferPanel();
		menu.ShowResourceOfferVideo();
		Assert.True(menu.noresourceAdPanel.activeSelf);
		Assert.False(menu.resourceOfferPanel.activeSelf);

		Open("GamePlayScene", false);
		var game = GamePlayManager.instance;
		game.ChangeResourcePanelState(true);
		game.GetExtraResources();
		Assert.True(game.noAdPanel.activeSelf);
		Assert.False(game.getResourcesPanel.activeSelf);
		// After 20 seconds with no video the offer button is still hidden.
		Wait(20);
		Assert.False(BluprintOfferManager.instance.offerbutton.activeSelf);
		game.ShowOfferPanel(true);
		BluprintOfferManager.instance.DoubleReward();
		Assert.True(game.specialOfferPanel.activeSelf);
		Assert.Equal(new[] { 5, 4, 2 }, Quantities());
	}

	[Fact]
	public void AdsManagerGivesStoreRateAndFeedbackLinks()
	{
		var ads = AdsAnalyticsManager.instance;
		Assert.Equal("market://search?q=pub:Studio+One", ads.GetMoreAppsLink());
		Assert.Equal("https://play.google.com/store/apps/details?id=com.example.lornevex&hl=en", ads.GetRateLink());
		// The link returned depends on both the platform and the store name, and on Amazon the
		// rate link drops the list-all suffix.
		ads.storePlatform = StorePlatform.IOS;
		ads.storeName = StoreName.KICK;
		Assert.Equal("https://itunes.apple.com/artist/studio-four/id0000000004?mt=8", ads.AssignStoreCredentials());
		ads.storePlatform = StorePlatform.Amazone;
		Assert.Equal("amzn://apps/android?p=com.example.lornevex&showAll=1", ads.AssignStoreCredentials());
		Assert.Equal("amzn://apps/android?p=com.example.lornevex", ads.GetRateLink());

		ads.SendEmail();
		Assert.Contains("[OpenURL] mailto:support@studio-four.example?subject=FEEDBACK%2FSUGGESTION%20-LorneVex&body=Please%20Enter%20your%20message%20here%0A", Printed);
		// The feedback mail body includes the OS name, URL-encoded with spaces as %20.
		Assert.Contains("%0AOS%3A%20" + System.Net.WebUtility.UrlEncode(SystemInfo.operatingSystem).Replace("+", "%20"), Printed);
		ads.ShowGamePlayAd();
		Assert.Contains("[ConsoliAds] interstitial at placement 2", Printed);
		Assert.False(ads.IsInAppPurchased());
		// Purchase state is read from the RemoveAds preference, where 1 means bought.
		PlayerPrefs.SetInt("RemoveAds", 1);
		Assert.True(ads.IsInAppPurchased());
	}

	[Fact]
	public void PurchasesStayUnpaidAndRemoveAdsButtonsHideOnlyOnceBought()
	{
		// Buying and restoring through the buttons changes nothing, so the flag stays 0 and the
		// gameplay remove-ads button stays visible.
		MainMenuManager.instance.removeAdsButton.onClick.Invoke();
		MainMenuManager.instance.restoreButton.onClick.Invoke();
		Play();
		GamePlayManager.instance.BuyItem();
		Assert.Contains("[IAP] remove_ads not bought", Printed);
		Assert.Contains("[IAP] nothing to restore", Printed);
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.True(GamePlayManager.instance.removeAdsButton.activeSelf);

		// With the flag set to 1 before the scenes open, both remove-ads buttons and the native ad
		// canvas stay hidden.
		PlayerPrefs.SetInt("RemoveAds", 1);
		Open("MainMenuScene");
		Assert.False(MainMenuManager.instance.removeAdsButton.gameObject.activeSelf);
		MainMenuManager.instance.LoadScene();
		Assert.False(MainMenuManager.instance.nativeAdCanvas.activeSelf);
		Play();
		Assert.False(GamePlayManager.instance.removeAdsButton.activeSelf);
	}
}
