/*
 * Drives the game-play scene through its panels, ads, offers and damage paths, and checks the
 * results in field values and in what was printed. The GameTest base constructor runs first, so
 * every test starts from a reset engine and an empty data folder with MainMenuScene open. This
 * constructor then moves each test into GamePlayScene. Wait advances game time in 0.1-second
 * frames. Printed holds every console line written so far, including the ad, URL and voxel log
 * lines that several assertions search.
 */
using System;
using LorneVex;
using UnityEngine;
using VoxelPlay;
using Xunit;

public class GamePlayTests : GameTest
{
	public GamePlayTests()
	{
		// Runs after GameTest's constructor, so the game-play scene replaces the main menu before
		// any test body runs.
		Play();
	}

	[Fact]
	public void FirstTimePanelShowsUntilCompletedThenGamePlayOnLaterStarts()
	{
		var game = GamePlayManager.instance;
		Assert.True(game.ftuePanel.activeSelf);
		Assert.False(game.gamePlayPanel.activeSelf);
		game.FTUEComplete();
		Assert.False(game.ftuePanel.activeSelf);
		Assert.True(game.gamePlayPanel.activeSelf);
		// Restart keeps the same data folder, so the FTUE completion saved above should carry over
		// and skip the first-time panel.
		Restart();
		Play();
		Assert.False(GamePlayManager.instance.ftuePanel.activeSelf);
		Assert.True(GamePlayManager.instance.gamePlayPanel.activeSelf);
	}

	[Fact]
	public void GamePlayPanelsNavigate()
	{
		var game = GamePlayManager.instance;
		var canvas = VoxelPlayUI.instance.canvas.GetComponent<Canvas>();
		game.OpenInventoryPanel();
		Assert.True(game.mainInventoryPanel.activeSelf);
		Assert.True(game.blocksPanel.activeSelf);
		// The expected sorting order is -1 while the inventory is open and 3 after Back. This
		// shows that opening a panel pushes the voxel canvas behind the UI and Back restores it.
		Assert.Equal(-1, canvas.sortingOrder);
		game.OpenVegetationPanel();
		Assert.True(game.vegetationPanel.activeSelf);
		Assert.False(game.fullBlocksPanel.activeSelf);
		game.OpenFullBlocksPanel();
		Assert.True(game.fullBlocksPanel.activeSelf);
		Assert.False(game.vegetationPanel.activeSelf);
		game.OpenCraftingPanel();
		Assert.True(game.craftingPanel.activeSelf);
		Assert.False(game.blocksPanel.activeSelf);
		game.OpenSettingsPanel();
		Assert.True(game.settingPanel.activeSelf);
		Assert.False(game.craftingPanel.activeSelf);
		game.Back();
		Assert.True(game.gamePlayPanel.activeSelf);
		Assert.False(game.mainInventoryPanel.activeSelf);
		Assert.Equal(3, canvas.sortingOrder);

		game.SetFlyModeUI();
		Assert.True(game.walkButton.activeSelf && game.flyUpButton.activeSelf && game.flyDownButton.activeSelf);
		Assert.False(game.flyButton.activeSelf || game.jumpButton.activeSelf);
		game.SetWalkModeUI();
		Assert.True(game.flyButton.activeSelf && game.jumpButton.activeSelf);
		Assert.False(game.walkButton.activeSelf || game.flyUpButton.activeSelf || game.flyDownButton.activeSelf);
		game.ShowSavedWorldPanel(true);
		Assert.True(game.savedWorldPanel.activeSelf);
		// An interstitial at placement 2 is expected from opening the saved-world panel; placement
		// 0 is expected from leaving for the main menu.
		Assert.Contains("[ConsoliAds] interstitial at placement 2", Printed);

		game.LoadMainMenuScene();
		Assert.True(game.loadingPanel.activeSelf);
		Assert.Contains("[ConsoliAds] interstitial at placement 0", Printed);
		// Two 0.1-second frames into the load, the bar is expected at 0.3.
		Wait(0.2f);
		Assert.Equal(0.3f, game.loadingBar.fillAmount, 3);
		Wait(0.2f);
		// The scene swap destroys the game object, and a destroyed Object compares equal to null
		// through the overloaded ==, so this passes without a null reference.
		Assert.True(game == null);
		Assert.True(MainMenuManager.instance != null);
	}

	[Fact]
	public void RateUsFlowGoesYesToRatingAndNoToFeedback()
	{
		var game = GamePlayManager.instance;
		game.OpenRateUsPanel();
		game.OpenRateUsPanel3();
		Assert.False(game.rateUSPanel01.activeSelf);
		Assert.True(game.rateUSPanel03.activeSelf);
		game.SubmitFeedBack();
		Assert.Contains("[OpenURL] mailto:support@studio-one.example?subject=", Printed);
		Assert.False(game.rateUSPanel03.activeSelf);

		game.OpenRateUsPanel();
		game.OpenRateUsPanel2();
		Assert.False(game.rateUSPanel01.activeSelf);
		Assert.True(game.rateUSPanel02.activeSelf);
		game.CloseRateUsPanel();
		Assert.False(game.rateUSPanel02.activeSelf);
		game.OpenRateUsPanel();
		game.OpenRateUsPanel2();
		game.SubmitRateUs();
		Assert.Equal(1, PrefsHandler.GetInstance().IS_RATED);
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.lornevex&hl=en", Printed);
		Assert.False(game.rateUSPanel02.activeSelf);
	}

	[Fact]
	public void RateUsShowsOnEveryThirdInventoryOpenUntilRated()
	{
		var game = GamePlayManager.instance;
		game.OpenInventoryPanel();
		game.OpenInventoryPanel();
		Assert.False(game.rateUSPanel01.activeSelf);
		game.OpenInventoryPanel();
		Assert.True(game.rateUSPanel01.activeSelf);
		Assert.DoesNotContain("interstitial at placement 2", Printed);

		game.CloseRateUsPanel();
		PrefsHandler.GetInstance().IS_RATED = 1;
		for (int i = 0; i < 3; i++)
			game.OpenInventoryPanel();
		Assert.False(game.rateUSPanel01.activeSelf);
		Assert.Contains("interstitial at placement 2", Printed);
	}

	[Fact]
	public void BlocksAreSplitIntoTwoPanelsAndSelectTheirIndex()
	{
		var game = GamePlayManager.instance;
		var blocks = Get<BlocksInventoryLoader>();
		Assert.Equal(3, blocks.fullBlockContentPanel.transform.childCount);
		Assert.Equal("Vegetation - Flower", blocks.vegetationBlockContentPanel.transform.GetChild(0).name);
		// Row 1 of the full-block panel is Stone. Selecting it is expected to set the voxel
		// player's index to 2, close the inventory and show the block build button. SelectTorch is
		// expected to set index 0.
		var stone = Row<BlockItemUI>(blocks.fullBlockContentPanel, 1);
		Assert.Equal("Block - Stone", stone.name);
		Assert.Equal("Stone_side", stone.itemImage.texture.name);

		game.OpenInventoryPanel();
		stone.SelectVoxel();
		Assert.Equal(2, VoxelPlayPlayer.instance.selectedItemIndex);
		Assert.False(game.mainInventoryPanel.activeSelf);
		Assert.True(game.buildBlockButton.activeSelf);
		Assert.False(game.buildBlueprintButton.activeSelf);
		stone.SelectTorch();
		Assert.Equal(0, VoxelPlayPlayer.instance.selectedItemIndex);
		game.SetTorch();
		Assert.Contains("[VoxelPlay] torch 0 built", Printed);
	}

	[Fact]
	public void OfferButtonShowsWithACountdownWhenAVideoIsReady()
	{
		var offer = BluprintOfferManager.instance;
		// Wait(19.9f) runs 199 frames, so the offer button is first expected at the 200th frame,
		// 20 seconds in. After 3 more seconds the countdown reads 7, and it hides 10 seconds after
		// showing. It then stays hidden for another 50 seconds.
		Wait(19.9f);
		Assert.False(offer.offerbutton.activeSelf);
		Wait(0.1f);
		Assert.True(offer.offerbutton.activeSelf);
		Wait(3);
		Assert.Equal("7", offer.counterText.text);
		Wait(7);
		Assert.False(offer.offerbutton.activeSelf);
		Wait(49.9f);
		Assert.False(offer.offerbutton.activeSelf);
		Wait(0.1f);
		Assert.True(offer.offerbutton.activeSelf);
		offer.DoubleReward();
		Assert.False(offer.offerbutton.activeSelf);
		offer.ShowOfferPanel();
		Assert.True(GamePlayManager.instance.specialOfferPanel.activeSelf);
	}

	[Fact]
	public void PlayerDamageMovesTheBarsAndWaterOrDeathFailsTheLevel()
	{
		int fails = 0;
		Action fail = () => fails++;
		// OnLevelFail is reached through the type rather than an instance, so the listener is
		// taken off again at the end of the test.
		EventHandler.OnLevelFail.AddListener(fail);
		var player = PlayerHealthHandler.instance;
		// With 70 armor and 100 health, 40 damage is expected to split evenly: armor drops to 50
		// (fill 50/70) and health to 80 (fill 0.8).
		player.TakeDamage(new DevDamage(40) { sender = Find("NPC").transform }, true);
		Assert.Equal(50f / 70f, player.playerArmorImage.fillAmount, 3);
		Assert.Equal(0.8f, player.playerHealthImage.fillAmount, 3);
		// RequireReceiver makes the engine print a no-receiver line if nothing handles the
		// collision. Hitting Water is expected to fail the level once.
		player.gameObject.SendMessage("OnCollisionEnter", new Collision(Find("Water")), SendMessageOptions.RequireReceiver);
		Assert.Equal(1, fails);
		Assert.Contains("Collision On Floor", Printed);
		player.ReviveHealth();
		Assert.Equal(100f, player.currentHealth);
		Assert.Equal(70f, player.currentArmor);

		var health = player.GetComponent<PlayerHealth>();
		Assert.Equal(90f, health.TakeDamage(20));
		Assert.Equal(0.8f, health.armorBar.fillAmount, 3);
		Assert.Equal(0.9f, health.healthBar.fillAmount, 3);
		Wait(1);
		// Time.time still reading 1 after another second of frames shows that stopTimeOnDeath is
		// expected to freeze game time.
		health.stopTimeOnDeath();
		Wait(1);
		Assert.Equal(1f, Time.time);
		EventHandler.OnLevelFail.RemoveListener(fail);
	}

	[Fact]
	public void ArmorTakesHalfWhileItLastsAndDeathFailsTheLevelOnce()
	{
		int fails = 0;
		Action fail = () => fails++;
		EventHandler.OnLevelFail.AddListener(fail);
		var player = PlayerHealthHandler.instance;
		// Armor takes half while it lasts. 100 damage takes armor 70 to 20 and health 100 to 50.
		// The next 60 uses up armor's 20, and health loses the remaining 40, leaving 20. The next
		// 20 kills the player, and a hit after death must not fail the level again.
		player.TakeDamage(new DevDamage(100), false);
		Assert.Equal(new[] { 20f, 50f }, new[] { player.currentArmor, player.currentHealth });
		player.TakeDamage(new DevDamage(60), false);
		Assert.Equal(new[] { 0f, 20f }, new[] { player.currentArmor, player.currentHealth });
		Assert.Equal(0, fails);
		player.TakeDamage(new DevDamage(20), false);
		Assert.True(player.isDead);
		Assert.Equal(0f, player.playerHealthImage.fillAmount);
		player.TakeDamage(new DevDamage(20), false);
		Assert.Equal(1, fails);

		var health = player.GetComponent<PlayerHealth>();
		health.TakeDamage(120);
		Assert.Equal(new[] { 0f, 40f }, new[] { health.armorAmount, health.healthAmount });
		health.TakeDamage(40);
		Assert.True(health.isdead);
		EventHandler.OnLevelFail.RemoveListener(fail);
	}

	[Fact]
	public void NpcBarFollowsHealthAndDeathHidesItAndRaisesEvents()
	{
		int dead = 0, enemies = 0;
		Action enemyDead = () => enemies++;
		EventHandler.OnEnemyDead.AddListener(enemyDead);
		var npc = Get<NPCHealthHandler>();
		npc.onDead.AddListener(() => dead++);
		// The NPC bar's x scale tracks the health fraction, 0.6 after 40 damage. The hit of 60
		// kills the NPC and hides the bar. The extra 10 must not raise the dead or enemy-dead
		// events a second time. Reactivating the object is expected to show the bar again at full
		// scale.
		npc.TakeDamage(new DevDamage(40));
		Assert.Equal(0.6f, npc.fillBar.transform.localScale.x, 3);
		Assert.True(npc.fillBar.transform.parent.gameObject.activeSelf);
		npc.TakeDamage(new DevDamage(60));
		npc.TakeDamage(new DevDamage(10));
		Assert.False(npc.fillBar.transform.parent.gameObject.activeSelf);
		Assert.Equal(0f, npc.fillBar.transform.localScale.x);
		Assert.Equal(new[] { 1, 1 }, new[] { dead, enemies });
		npc.gameObject.SetActive(false);
		npc.gameObject.SetActive(true);
		Assert.True(npc.fillBar.transform.parent.gameObject.activeSelf);
		Assert.Equal(1f, npc.fillBar.transform.localScale.x);
		EventHandler.OnEnemyDead.RemoveListener(enemyDead);
	}
}
