/*
 * Builds one UI entry per saved resource item when the object wakes. Each entry is a copy of the
 * item prefab, parented under the content panel and handed its item to display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
    [DevClassHeader("Resource Inventory Loader")]
    public class ResourceInventoryLoader : DevMonoBehaviour
    {
        public GameObject inventoryItem ;
        public GameObject inventoryContentPanel;


        private void Awake()
        {
            LoadResourceInventory();
        }

        void LoadResourceInventory()
        {
            // Reads InventoryManager.instance, so the manager must already have woken and loaded
            // its arrays.
            for (int i = 0; i < InventoryManager.instance.resourceItemsArray.Length; i++)
            {
                PopulateInventoryItem(InventoryManager.instance.resourceItemsArray[i]);
            }
        }

        public void PopulateInventoryItem(ResourceItem resourceitem)
        {
            GameObject item = Instantiate(inventoryItem);
            item.transform.SetParent(inventoryContentPanel.transform);
            item.transform.ResetTransformScaleAndPosition();

            // Names each copy by its ID, e.g. ID 4 gives "InventoryItem - 4".
            item.name = "InventoryItem - " + resourceitem.ID;

            item.GetComponent<ResourceItemUI>().LoadResourceItem(resourceitem);

        }
    }
}
