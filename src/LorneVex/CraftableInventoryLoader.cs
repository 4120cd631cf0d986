using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
    [DevClassHeader("Craftable Inventory Loader", true, "icon_v2", false, "")]
    public class CraftableInventoryLoader : DevMonoBehaviour
    {
        public GameObject craftableItem;

        public GameObject inventoryContentPanel;


        /// <summary>
        /// InventoryManager.instance must already be set when this Awake runs. Awake order between
        /// objects isn't fixed unless a script execution order is set.
        /// </summary>
        void Awake()
        {
            LoadResourceInventory();
        }

        void LoadResourceInventory()
        {            
            for (int i = 0; i < InventoryManager.instance.craftableItemsArray.Length; i++)
            {
                PopulateInventoryItem(InventoryManager.instance.craftableItemsArray[i]);
            }
        }

        public void PopulateInventoryItem(CraftableItem resourceitem)
        {
            // One row for each craftable in the array at load time. Quantities are kept current
            // later by CraftableItemUI's event handlers.
            GameObject InventoryItem = Instantiate(craftableItem);
            InventoryItem.transform.SetParent(inventoryContentPanel.transform);
            InventoryItem.transform.ResetTransformScaleAndPosition();
            InventoryItem.name = "InventoryItem - " + resourceitem.ID;
            InventoryItem.GetComponent<CraftableItemUI>().LoadResourceItem(resourceitem);
        }
    }
}
