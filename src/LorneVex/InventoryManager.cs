/*
 * Keeps the player's resource and craftable item arrays. On the first run it seeds them into
 * SaveGame storage from the configured item assets, and on every Awake it loads them back. A
 * PlayerPrefs flag records that seeding has happened, so later runs read only the saved arrays.
 * Other classes reach the single instance, change quantities on the returned entries, then call
 * the Update methods to write the whole array back. The selected craftable ID drives model lookup
 * and consumption.
 */
using System.Linq;
using UnityEngine;
using BayatGames.SaveGamePro;
using VoxelPlay;

namespace LorneVex
{
    [DevClassHeader("Inventory Manager", true, "icon_v2", false, "")]
    public class InventoryManager : InventoryDataHandler
    {
        /// <summary>
        /// Set by the first manager to wake; other scripts read the arrays through it.
        /// </summary>
        public static InventoryManager instance;

        [HideInInspector]
        public int selectedCraftableItem;

        #region Check Save Load

        /// <summary>
        /// PlayerPrefs key whose value 1 means the initial arrays have already been saved.
        /// </summary>
        string INVENTORY_ADDED = "InventoryAdded";

        string CRAFTABLE_ITEMS_INVENTORY = "CraftableInventory";
        string RESOURCE_ITEMS_INVENTORY = "ResourceInventory";

        #endregion

        //--------------------------------------------------------------------Awake Start Callbacks ----------------------------------------------------------------------------
        private void Awake()
        {
            MakeSingleton();
            LoadInventory();
        }

        void MakeSingleton()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
            //make the game object parent with DontDestroyOnLoad
            this.transform.parent = null;
            // Unity keeps only root objects across scene loads, which is why the parent is cleared
            // first.
            DontDestroyOnLoad(gameObject);

            name = "[MANAGER]- INVENTORY_MANAGER";

        }

        //--------------------------------------------------------------------Core Inventory Save Load ----------------------------------------------------------------------------

        private void LoadInventory()
        {
            // GetInt returns 0 when the key was never set, so this branch runs once per device
            // until the flag is written.
            if (PlayerPrefs.GetInt(INVENTORY_ADDED, 0) == 0)
            {

                SaveInitialResourceItems();
                SaveInitialCraftableItems();

                PlayerPrefs.SetInt(INVENTORY_ADDED, 1);
            }


            // Both branches end here, so the arrays always come from storage, never straight from
            // the item assets.
            LoadResourceItemsFromInventory();
            LoadCraftableItemsFromInventory();
        }

        //------------------------------ Resource Inventory -----------------------------------

        void SaveInitialResourceItems()
        {
            // Seeds storage from the item asset's array, not from the live resourceItemsArray.
            SaveGame.Save<ResourceItem[]>(RESOURCE_ITEMS_INVENTORY, resourceItem.resourceItemsArray);
        }

        public void UpdateResourceItemsToInventory()
        {
            // Writes the entire live array, so any quantity change made on one of its entries is
            // saved with it.
            SaveGame.Save<ResourceItem[]>(RESOURCE_ITEMS_INVENTORY, resourceItemsArray);
        }

        void LoadResourceItemsFromInventory()
        {
            resourceItemsArray = SaveGame.Load<ResourceItem[]>(RESOURCE_ITEMS_INVENTORY);
        }


        //get resource item sprite from resource icon scriptable object
        public ItemIcon GetResourceItemSprite(int resourceItemID)
        {
            return resourceItemIcon.resourceItemsIconsArray.FirstOrDefault(resource => resource.ID == resourceItemID);
        }

        //get resource item from resource scriptable object
        public Item GetResourceItem(int resourceID)
        {

            // Returns default when no entry has the ID; on duplicate IDs the first match wins.
            return resourceItemsArray.FirstOrDefault(resource => resource.ID == resourceID);
        }



        //------------------------------ Craftable Inventory -----------------------------------

        void SaveInitialCraftableItems()
        {
            SaveGame.Save<CraftableItem[]>(CRAFTABLE_ITEMS_INVENTORY, craftableItem.craftableItemsArray);
        }

        //called when player spends a craftable item and we update the craftable list
        public void UpdateCraftableItemsToInventory()
        {
            SaveGame.Save<CraftableItem[]>(CRAFTABLE_ITEMS_INVENTORY, craftableItemsArray);
        }

        void LoadCraftableItemsFromInventory()
        {
            craftableItemsArray = SaveGame.Load<CraftableItem[]>(CRAFTABLE_ITEMS_INVENTORY);
        }

        //get craftable item sprite from craftable icon scriptable object
        public ItemIcon GetCraftableItemSprite(int craftableItemID)
        {
            return craftableItemIcon.craftableItemsIconArray.FirstOrDefault(craftable => craftable.ID == craftableItemID);
        }

        //get craftable item
        public CraftableItem GetCraftableItem(int craftableItemID)
        {
            return craftableItemsArray.FirstOrDefault(craftable => craftable.ID == craftableItemID);
        }

        //get craftable model
        public ModelDefinition GetModelDefinition()
        {
            // Matches model IDs against selectedCraftableItem rather than a parameter.
            return craftableItemModel.craftableItemModels.FirstOrDefault(model => model.ID == selectedCraftableItem).modelDefinition;
        }


        //consume craftable item
        public void ConsumeCraftableItem()
        {
            CraftableItem currentCraftableItem = craftableItemsArray.FirstOrDefault(craftable => craftable.ID == selectedCraftableItem);
            // Takes one from the selected item, e.g. quantity 3 becomes 2, then saves the array
            // and sends the item's ID to OnItemUsed listeners.
            currentCraftableItem.quantity -= 1;
            UpdateCraftableItemsToInventory();
            EventHandler.OnItemUsed.Send(currentCraftableItem.ID);
        }


    }

}
