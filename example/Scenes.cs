// The engine's part for the two scenes: each is built in code as its scene file would hold it, with
// the inspector values a real scene would have; Engine.LoadScene wakes what is built here. Art and
// sound are blank placeholders: named textures, and clips of a set length.
using System;
using System.Collections.Generic;
using System.Reflection;
using LorneVex;
using UnityEngine;
using UnityEngine.UI;
using VoxelPlay;

public static class Scenes
{
	/// <summary>
	/// These assets are made once in Register and handed to every build. Each load of a scene
	/// reuses the same objects, so runtime changes to them, such as item quantities, last across
	/// scene loads.
	/// </summary>
	static SoundHandler sounds;
	static AudioClip backgroundMusic;
	static ResourceItemScriptableObject resourceItems;
	static ResourceItemIconScriptableObject resourceIcons;
	static CraftableItemScriptableObject craftableItems;
	static CraftableItemIconScriptableObject craftableIcons;
	static CraftableItemModelScriptableObject craftableModels;
	static List<VoxelDefinition> voxels;

	/// <summary>
	/// Makes the shared assets and registers both scenes with the engine.
	/// </summary>
	public static void Register()
	{
		// The background clip is also put in the handler's list, so both refer to one object.
		backgroundMusic = new AudioClip { name = "Background", length = 60f };
		sounds = new SoundHandler { name = "SoundHandler" };
		sounds.gameSoundsList.AddRange(new[] { new AudioClip { name = "Button", length = 0.3f }, backgroundMusic, new AudioClip { name = "Ambience", length = 45f } });
		// Resources.Load with the path "SoundHandler" gives this handler.
		Engine.resources["SoundHandler"] = sounds;

		// Resource IDs 1 to 3 match the icon IDs on the next line, and the recipes below use the
		// same IDs.
		resourceItems = new ResourceItemScriptableObject { resourceItemsArray = new[] { Resource(1, 5, 3), Resource(2, 4, 2), Resource(3, 2, 1) } };
		resourceIcons = new ResourceItemIconScriptableObject { resourceItemsIconsArray = new[] { Icon(1, "Wood"), Icon(2, "Stone"), Icon(3, "Iron") } };
		// Item 101 needs 3 of resource 1 and 2 of resource 2, and starts at quantity 0. Item 102
		// needs 4 of resource 2 and 2 of resource 3, and starts at 1. The icons and models below
		// use the same IDs.
		craftableItems = new CraftableItemScriptableObject
		{
			craftableItemsArray = new[]
			{
				new CraftableItem { ID = 101, quantity = 0, requiredResources = new[] { new Item { ID = 1, quantity = 3 }, new Item { ID = 2, quantity = 2 } } },
				new CraftableItem { ID = 102, quantity = 1, requiredResources = new[] { new Item { ID = 2, quantity = 4 }, new Item { ID = 3, quantity = 2 } } },
			}
		};
		craftableIcons = new CraftableItemIconScriptableObject { craftableItemsIconArray = new[] { Icon(101, "Cabin"), Icon(102, "Tower") } };
		craftableModels = new CraftableItemModelScriptableObject
		{
			craftableItemModels = new[]
			{
				new CraftableItemModel { ID = 101, modelDefinition = new ModelDefinition { name = "CabinModel" } },
				new CraftableItemModel { ID = 102, modelDefinition = new ModelDefinition { name = "TowerModel" } },
			}
		};
		// Three definitions are FullBlock and one is Vegetation.
		voxels = new List<VoxelDefinition>
		{
			Voxel("Grass", VoxelDefinition.VoxelType.FullBlock),
			Voxel("Stone", VoxelDefinition.VoxelType.FullBlock),
			Voxel("Sand", VoxelDefinition.VoxelType.FullBlock),
			Voxel("Flower", VoxelDefinition.VoxelType.Vegetation),
		};

		// Only the builders are stored. Each load runs its builder again, so each load makes new
		// scene objects.
		Engine.RegisterScene("MainMenuScene", BuildMainMenu);
		Engine.RegisterScene("GamePlayScene", BuildGamePlay);
	}

	/// <summary>
	/// The engine is building while this runs, so no Awake runs here. LoadScene wakes the active
	/// behaviours only after the build, with every field set below already in place.
	/// </summary>
	static void BuildMainMenu()
	{
		Add<ConsoliAds>("ConsoliAds");
		var ads = Add<AdsAnalyticsManager>("AdsAnalyticsManager");
		ads.storePlatform = StorePlatform.Android;
		ads.storeName = StoreName.DSS;
		ads.gameName = "LorneVex";
		ads.bundleIdentifier = "com.example.lornevex";
		ads.removeAdsInAppKey = "remove_ads";
		AddSoundManager();
		var inventory = Add<InventoryManager>("InventoryManager");
		inventory.craftableItem = craftableItems;
		inventory.craftableItemIcon = craftableIcons;
		inventory.craftableItemModel = craftableModels;
		inventory.resourceItem = resourceItems;
		inventory.resourceItemIcon = resourceIcons;
		Add<ResourceManager>("ResourceManager");
		var videos = Add<RewardedVideoManger>("RewardedVideoManger");

		var menu = Fill(Add<MainMenuManager>("MainMenuManager"));
		menu.rewardedVideoManger = videos;
		// Behaviours under these hidden objects are not woken at load. They wake when their object
		// is first activated.
		Hide(menu.loadingPanel, menu.gameExitPanel, menu.worldSelectionPanel, menu.createNewWorldRewardPanel, menu.noAdPanel,
			menu.resourceOfferPanel, menu.noresourceAdPanel, menu.nativeAdCanvas, menu.TapButton.gameObject);
		// Fill made playButton a child of the menu. Moving it under the world-selection panel
		// makes it clickable only while that panel is active.
		Under(menu.worldSelectionPanel, menu.playButton.gameObject);
		Under(menu.loadingPanel, menu.loadingProgressBar.gameObject);
		menu.playButton.onClick.AddListener(menu.LoadScene);
		menu.removeAdsButton.onClick.AddListener(menu.BuyItem);
		menu.restoreButton.onClick.AddListener(menu.RestorePurchases);

		var worldButton = new GameObject("WorldButton");
		worldButton.AddComponent<Button>();
		// The Text rows are parented before Prefab takes the tree out. Any child added after that
		// would stay in the live scene.
		Under(worldButton, Add<Text>("WorldName").gameObject, Add<Text>("WorldID").gameObject);
		var worlds = Add<WorldSelectioManager>("WorldSelectioManager");
		worlds.newWorldPrefab = Engine.Prefab(worldButton);
		// Filling after the prefab is set keeps it, because Fill only fills null fields.
		Fill(worlds);
		Under(menu.worldSelectionPanel, worlds.worldContentPanel);
		Under(worlds.worldNamePanel, worlds.inputFieldName.gameObject);
		Hide(worlds.worldNamePanel, worlds.enterNameText);
	}

	static void BuildGamePlay()
	{
		Add<ConsoliAds>("ConsoliAds");
		AddSoundManager();
		Add<VoxelPlayEnvironment>("VoxelPlayEnvironment").voxelDefinitions = voxels;
		Add<VoxelPlayPlayer>("VoxelPlayPlayer");
		var voxelUI = Add<VoxelPlayUI>("VoxelPlayUI");
		voxelUI.canvas = Add<Canvas>("Canvas").gameObject;
		// Show prints this as sortingOrder=3.
		voxelUI.canvas.GetComponent<Canvas>().sortingOrder = 3;
		Under(voxelUI.gameObject, voxelUI.canvas);
		Add<VoxelPlayFirstPersonController>("VoxelPlayFirstPersonController");
		var videos = Add<RewardedVideoManger>("RewardedVideoManger");

		var game = Fill(Add<GamePlayManager>("GamePlayManager"));
		game.rewardedVideoManger = videos;
		Hide(game.mainInventoryPanel, game.craftingPanel, game.craftingDetailPanel, game.blocksPanel, game.vegetationPanel, game.settingPanel,
			game.rateUSPanel01, game.rateUSPanel02, game.rateUSPanel03, game.getResourcesPanel, game.noAdPanel, game.savedWorldPanel,
			game.specialOfferPanel, game.loadingPanel, game.walkButton, game.flyUpButton, game.flyDownButton, game.buildBlueprintButton);
		// Both content panels show only while blocksPanel is active, and vegetationPanel also
		// starts hidden itself.
		Under(game.blocksPanel, game.fullBlocksPanel, game.vegetationPanel);
		Under(game.loadingPanel, game.loadingBar.gameObject);

		// Each row is filled before Prefab, so its UI children are taken out of the scene with it
		// and exist in every clone.
		var resourceRow = Engine.Prefab(Fill(Add<ResourceItemUI>("ResourceItem")).gameObject);
		var craftableRow = Engine.Prefab(Fill(Add<CraftableItemUI>("CraftableItem")).gameObject);
		var blockRow = Engine.Prefab(Fill(Add<BlockItemUI>("BlockItem")).gameObject);
		// The prefab is set before Fill for the same reason as the world button: Fill would
		// otherwise give the field a blank child.
		var resources = Add<ResourceInventoryLoader>("ResourceInventoryLoader");
		resources.inventoryItem = resourceRow;
		Fill(resources);
		var craftables = Add<CraftableInventoryLoader>("CraftableInventoryLoader");
		craftables.craftableItem = craftableRow;
		Fill(craftables);
		Under(game.craftingPanel, craftables.inventoryContentPanel);
		// The loader sits on the crafting detail panel, which is hidden above, so it wakes only
		// when that panel is first shown.
		var detail = game.craftingDetailPanel.AddComponent<CraftableInventoryDetailLoader>();
		detail.craftableItemPrefab = resourceRow;
		Fill(detail);
		var blocks = Add<BlocksInventoryLoader>("BlocksInventoryLoader");
		// Full and vegetation blocks share one row prefab.
		blocks.fullBlockItem = blocks.vegetationBlockItem = blockRow;
		Fill(blocks);
		Under(game.fullBlocksPanel, blocks.fullBlockContentPanel);
		Under(game.vegetationPanel, blocks.vegetationBlockContentPanel);

		Add<ResourceManager>("ResourceManager");
		var offer = Fill(Add<BluprintOfferManager>("BluprintOfferManager"));
		offer.offerShowTime = 20;
		offer.rewardedVideoManger = videos;
		Under(offer.offerbutton, offer.counterText.gameObject);
		Hide(offer.offerbutton);

		// One Player object holds the health handler, PlayerHealth and PlayerFalling, each filled
		// with its own UI children.
		var player = Fill(Add<PlayerHealthHandler>("Player"));
		var playerHealth = Fill(player.gameObject.AddComponent<PlayerHealth>());
		playerHealth.healthAmount = 100;
		playerHealth.armorAmount = 50;
		player.gameObject.AddComponent<PlayerFalling>();
		var npc = Add<NPCHealthHandler>("NPC");
		npc.fillBar = new GameObject("FillBar");
		Under(npc.gameObject, new GameObject("HealthBar"));
		// The HealthBar is the NPC's first child, so GetChild(0) finds it and the FillBar is
		// placed under it.
		Under(npc.transform.GetChild(0).gameObject, npc.fillBar);
		// A tagged object with no components of its own.
		new GameObject("Water").tag = "Water";

		Add<VirtualCurrencyManager>("VirtualCurrencyManager");
		Add<Text>("SilverCurrency").gameObject.AddComponent<VirtualCurrencyLoader>().virtualCurrencyType = eVirtualCurrencyType.Silver;
		Add<Text>("GoldCurrency").gameObject.AddComponent<VirtualCurrencyLoader>().virtualCurrencyType = eVirtualCurrencyType.Gold;
	}

	static void AddSoundManager()
	{
		// Both scenes get the same handler and clip.
		var sound = Add<SoundManager>("SoundManager");
		sound.soundHandlerInstance = sounds;
		sound.backgroundMusicClip = backgroundMusic;
	}

	static T Add<T>(string name) where T : Component
	{
		// The object has the type's name in most calls, which lets Program find the component by
		// its type name.
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// Gives each null GameObject, Text, Image, RawImage or Button field of a component a child
	/// object of that name and type.
	/// </summary>
	static T Fill<T>(T component) where T : Component
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			// Only exact field types count, and only when the field is still null. The cast makes
			// the null test use UnityEngine.Object's comparison.
			if (Array.IndexOf(new[] { typeof(GameObject), typeof(Text), typeof(Image), typeof(RawImage), typeof(Button) }, type) < 0 || (UnityEngine.Object)field.GetValue(component) != null)
				continue;
			var child = new GameObject(field.Name);
			// Parenting under the component's object keeps the child in that subtree. It is shown
			// and hidden with it, and Prefab takes it along.
			Under(component.gameObject, child);
			// A GameObject field gets the child itself. Any other field gets a new component of
			// the field's exact type on that child.
			field.SetValue(component, type == typeof(GameObject) ? child : child.AddComponent(type));
		}
		return component;
	}

	static void Under(GameObject parent, params GameObject[] children)
	{
		foreach (var child in children)
			child.transform.SetParent(parent.transform);
	}

	static void Hide(params GameObject[] objects)
	{
		foreach (var go in objects)
			go.SetActive(false);
	}

	static ResourceItem Resource(int id, int quantity, int reward)
	{
		return new ResourceItem { ID = id, quantity = quantity, resourcesToReward = reward };
	}

	static ItemIcon Icon(int id, string name)
	{
		return new ItemIcon { ID = id, textureImage = new Texture2D { name = name } };
	}

	static VoxelDefinition Voxel(string name, VoxelDefinition.VoxelType type)
	{
		// The side texture is named after the voxel, so "Grass" gives "Grass_side".
		return new VoxelDefinition { name = name, voxelType = type, textureSide = new Texture2D { name = name + "_side" } };
	}
}
