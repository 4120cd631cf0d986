using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
    [DevClassHeader("Craftable Inventory Loader", true, "icon_v2", false, "")]
    public class CraftableInventoryDetailLoader : DevMonoBehaviour
    {
        public GameObject craftableItemPrefab;

        public GameObject inventoryContentPanel;
        public RawImage craftableItemImage;
        public Text quantityText;

        CraftableItem craftableItem;
        /// <summary>
        /// Scratch field reused by both the check and the consume loops.
        /// </summary>
        Item resourceItem;

        public static CraftableInventoryDetailLoader instance;

        void OnEnable()
        {
            EventHandler.OnItemUsed.AddListener(OnItemUsed);
        }

        void OnDisable()
        {
            EventHandler.OnItemUsed.RemoveListener(OnItemUsed);
        }

        /// <summary>
        /// Refreshes quantity and icon only; the list of required resources isn't rebuilt.
        /// </summary>
        void OnItemUsed(int itemID)
        {
            if (craftableItem != null && craftableItem.ID == itemID)
            {
                craftableItem = InventoryManager.instance.GetCraftableItem(itemID);
                LoadCraftableItemDetails();
            }
        }

        void Awake()
        {
            MakeSingleton();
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
        }

        /// <summary>
        /// Keeps the caller's reference; CraftableItemUI passes its own craftableItem.
        /// </summary>
        public void LoadCraftableItemDetail(CraftableItem craftableItem)
        {
            this.craftableItem = craftableItem;
            LoadCraftableItemDetails();
            LoadResourceInventory();
        }

        void LoadCraftableItemDetails()
        {
            quantityText.text = craftableItem.quantity.ToString();
            craftableItemImage.texture = InventoryManager.instance.GetCraftableItemSprite(craftableItem.ID).textureImage;
        }

        void LoadResourceInventory()
        {
            // Cleared first so rows from the previously shown item don't pile up.
            inventoryContentPanel.transform.DestroyAllChilderenObjects();

            for (int i = 0; i < craftableItem.requiredResources.Length; i++)
            {
                PopulateInventoryItem(craftableItem.requiredResources[i]);
            }
        }

        public void PopulateInventoryItem(Item resourceitem)
        {
            GameObject InventoryItem = Instantiate(craftableItemPrefab);
            InventoryItem.transform.SetParent(inventoryContentPanel.transform);
            InventoryItem.transform.ResetTransformScaleAndPosition();
            InventoryItem.name = "InventoryItem - " + resourceitem.ID;
            InventoryItem.GetComponent<ResourceItemUI>().LoadResourceDetailItem(resourceitem);
        }

        /// <summary>
        /// All-or-nothing: every requirement is checked before any resource is consumed, so a
        /// failed craft leaves the inventory untouched.
        /// </summary>
        public void CraftItem()
        {
            if (CheckItemResourceQuantity())
            {
                ConsumeItemResourceQuantity();
            }
            else
            {
                Debug.Log("Not Enough Resources");
                GamePlayManager.instance.ChangeResourcePanelState(true);
            }
        }

        /// <summary>
        /// An empty requiredResources array passes, and the item is crafted without using anything.
        /// </summary>
        bool CheckItemResourceQuantity()
        {
            for (int i = 0; i < craftableItem.requiredResources.Length; i++)
            {
                resourceItem = InventoryManager.instance.GetResourceItem(craftableItem.requiredResources[i].ID);
                // Holding exactly the required amount is enough. Example: holding 3 with 3
                // required passes and leaves 0.
                if (resourceItem.quantity < craftableItem.requiredResources[i].quantity)
                {
                    return false;
                }
            }
            return true;
        }

        void ConsumeItemResourceQuantity()
        {
            for (int i = 0; i < craftableItem.requiredResources.Length; i++)
            {
                resourceItem = InventoryManager.instance.GetResourceItem(craftableItem.requiredResources[i].ID);
                // Example: holding 5 with 2 required leaves 3.
                resourceItem.quantity -= craftableItem.requiredResources[i].quantity;
            }

            // Each craft yields exactly one item.
            craftableItem.quantity++;
            quantityText.text = craftableItem.quantity.ToString();
            InventoryManager.instance.UpdateResourceItemsToInventory();
            InventoryManager.instance.UpdateCraftableItemsToInventory();
            // Sent after both inventories are updated, so listeners that re-fetch through
            // GetCraftableItem see the new quantities.
            EventHandler.OnItemCrafted.Send();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Detail_Screen:Craft_BthClick");
        }

        public void UseItem()
        {
            // Selecting doesn't lower the quantity here. At zero, nothing changes beyond the log.
            if(craftableItem.quantity > 0)
            {
                InventoryManager.instance.selectedCraftableItem = craftableItem.ID;
                GamePlayManager.instance.Back();
                GamePlayManager.instance.SetBuildUI(true);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Detail_Screen:Use_BthClick");
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Detail_Screen:Screen_Closed");
            }
            else
            {
                Debug.Log("No Item To Use");
            }
        }
    }
}
