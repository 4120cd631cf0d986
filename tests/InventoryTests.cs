/*
 * Checks how the inventory is seeded, saved and reloaded, and how crafting and blueprint use
 * change resource counts, the inventory rows, the craft detail panel and the saved arrays. The
 * tests set up state through the managers' singletons, change it, and then read it back three
 * ways: as quantities, as UI text and through SaveGame keys. Resource quantities are always listed
 * in the same order as three numbers, starting from the seed 5, 4, 2.
 */
using System.Linq;
using BayatGames.SaveGamePro;
using LorneVex;
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
	/// <summary>
	/// Opens the inventory panel and then the crafting panel before the row's detail button is
	/// pressed, so the crafting rows exist; returns the singleton detail loader the button fills.
	/// </summary>
	static CraftableInventoryDetailLoader OpenDetail(int row)
	{
		GamePlayManager.instance.OpenInventoryPanel();
		GamePlayManager.instance.OpenCraftingPanel();
		Row<CraftableItemUI>(Get<CraftableInventoryLoader>().inventoryContentPanel, row).OpenCraftDetailPanel();
		return CraftableInventoryDetailLoader.instance;
	}

	[Fact]
	public void InventoryIsSeededOnceThenLoadedFromTheSave()
	{
		var inventory = InventoryManager.instance;
		Assert.Equal(new[] { 5, 4, 2 }, Quantities());
		// The reloaded item is expected to be a different object from the seeded array entry, so
		// edits to one do not show in the other.
		Assert.NotSame(inventory.resourceItem.resourceItemsArray[0], inventory.GetResourceItem(1));
		Assert.Equal(1, inventory.GetCraftableItem(102).quantity);
		Assert.Equal("Iron", inventory.GetResourceItemSprite(3).textureImage.name);
		Assert.Equal("Tower", inventory.GetCraftableItemSprite(102).textureImage.name);
		inventory.selectedCraftableItem = 102;
		Assert.Equal("TowerModel", inventory.GetModelDefinition().name);

		ResourceManager.instance.AddResourceItem(1);
		// One pickup takes the first count from 5 to 6, and that count must survive the restart
		// rather than the seed 5, 4, 2 coming back.
		Restart();
		Assert.Equal(new[] { 6, 4, 2 }, Quantities());
		Play();
		Assert.Equal(6, InventoryManager.instance.GetResourceItem(1).quantity);
	}

	[Fact]
	public void ResourceRowsShowCountsAndRefreshOnPickups()
	{
		Play();
		var rows = Get<ResourceInventoryLoader>().inventoryContentPanel;
		Assert.Equal(new[] { "x5", "x4", "x2" }, Enumerable.Range(0, 3).Select(i => Row<ResourceItemUI>(rows, i).itemText.text));
		Assert.Equal("Wood", Row<ResourceItemUI>(rows, 0).itemImage.texture.name);
		ResourceManager.instance.AddResourceItem(3);
		Assert.Equal("x3", Row<ResourceItemUI>(rows, 2).itemText.text);
	}

	[Fact]
	public void ResourceGainsAreAddedAndSaved()
	{
		var resources = ResourceManager.instance;
		resources.AddResourceItem(2);
		Assert.Equal(new[] { 5, 5, 2 }, Quantities());
		// The extra reward adds 3, 2 and 1 to the three resources: 5, 5, 2 becomes 8, 7, 3, and
		// doubling then gives 16, 14, 6.
		resources.ReweardExtraResources();
		Assert.Equal(new[] { 8, 7, 3 }, Quantities());
		resources.DoubleResources();
		Assert.Equal(new[] { 16, 14, 6 }, Quantities());
		Assert.Equal(new[] { 16, 14, 6 }, SaveGame.Load<ResourceItem[]>("ResourceInventory").Select(r => r.quantity));
	}

	[Fact]
	public void CraftingUsesTheResourcesAndAddsOneBlueprint()
	{
		Play();
		var detail = OpenDetail(0);
		Assert.Equal("0", detail.quantityText.text);
		Assert.Equal("Cabin", detail.craftableItemImage.texture.name);
		// Each requirement row reads "have/need": the Cabin needs 3 of the first resource and 2 of
		// the second, against 5 and 4 on hand.
		Assert.Equal(new[] { "5/3", "4/2" }, Enumerable.Range(0, 2).Select(i => Row<ResourceItemUI>(detail.inventoryContentPanel, i).itemText.text));

		detail.CraftItem();
		// Crafting takes 5 - 3 and 4 - 2, leaving 2, 2, 2, and adds exactly one Cabin; the detail
		// panel, both inventory lists and the save all show the change.
		Assert.Equal(new[] { 2, 2, 2 }, Quantities());
		Assert.Equal("1", detail.quantityText.text);
		Assert.Equal(new[] { "2/3", "2/2" }, Enumerable.Range(0, 2).Select(i => Row<ResourceItemUI>(detail.inventoryContentPanel, i).itemText.text));
		Assert.Equal("1", Row<CraftableItemUI>(Get<CraftableInventoryLoader>().inventoryContentPanel, 0).itemText.text);
		Assert.Equal("x2", Row<ResourceItemUI>(Get<ResourceInventoryLoader>().inventoryContentPanel, 0).itemText.text);
		Assert.Equal(1, SaveGame.Load<CraftableItem[]>("CraftableInventory")[0].quantity);

		OpenDetail(1);
		// The detail rows are checked only after a frame has run, and they now show the Tower's
		// needs of 4 and 2.
		Engine.Frame(0);
		Assert.Equal(new[] { "2/4", "2/2" }, Enumerable.Range(0, 2).Select(i => Row<ResourceItemUI>(detail.inventoryContentPanel, i).itemText.text));
	}

	[Fact]
	public void CraftingIsAllOrNothingAndExactAmountsLeaveZero()
	{
		Play();
		var detail = OpenDetail(1);
		// With 1 of the third resource against the Tower's need of 2, nothing is taken and the
		// get-resources panel opens instead.
		InventoryManager.instance.GetResourceItem(3).quantity = 1;
		detail.CraftItem();
		Assert.True(GamePlayManager.instance.getResourcesPanel.activeSelf);
		Assert.Equal(new[] { 5, 4, 1 }, Quantities());
		Assert.Equal(1, InventoryManager.instance.GetCraftableItem(102).quantity);

		InventoryManager.instance.GetResourceItem(3).quantity = 2;
		detail.CraftItem();
		// With exactly 2 on hand, 4 - 4 and 2 - 2 leave the last two counts at zero, and the Tower
		// count rises from 1 to 2.
		Assert.Equal(new[] { 5, 0, 0 }, Quantities());
		Assert.Equal(2, InventoryManager.instance.GetCraftableItem(102).quantity);
	}

	[Fact]
	public void UsingABlueprintSelectsItAndConsumingShowsTheNewQuantity()
	{
		Play();
		var game = GamePlayManager.instance;
		var detail = OpenDetail(0);
		// Row 0 has a count of zero, so use only logs a message and leaves the inventory open.
		detail.UseItem();
		Assert.Contains("No Item To Use", Printed);
		Assert.True(game.mainInventoryPanel.activeSelf);

		detail = OpenDetail(1);
		detail.UseItem();
		Assert.Equal(102, InventoryManager.instance.selectedCraftableItem);
		Assert.True(game.buildBlueprintButton.activeSelf);
		Assert.False(game.buildBlockButton.activeSelf);
		Assert.False(game.mainInventoryPanel.activeSelf);
		Assert.Equal("TowerModel", InventoryManager.instance.GetModelDefinition().name);

		OpenDetail(1);
		// Consuming lowers the selected Tower from 1 to 0, and the detail panel, the row and the
		// saved array all follow.
		InventoryManager.instance.ConsumeCraftableItem();
		Assert.Equal("0", detail.quantityText.text);
		Assert.Equal("0", Row<CraftableItemUI>(Get<CraftableInventoryLoader>().inventoryContentPanel, 1).itemText.text);
		Assert.Equal(0, SaveGame.Load<CraftableItem[]>("CraftableInventory")[1].quantity);
	}
}
