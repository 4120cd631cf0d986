/*
 * Shows one resource row, an icon and a count, and refreshes it whenever an item is crafted or
 * picked. LoadResourceItem puts the row in plain mode, which shows "x" and the quantity.
 * LoadResourceDetailItem puts it in detail mode, which shows the inventory count next to the given
 * item's quantity. The event listeners exist only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
    public class ResourceItemUI : DevMonoBehaviour
    {
        public RawImage itemImage;
        public Text itemText;
        Item resourceItem;
        ItemIcon itemIcon;
        Item resourceItemDetail;
        /// <summary>
        /// Adding listeners here and removing them in OnDisable keeps them paired, so a disabled
        /// row gets no updates and re-enabling doesn't add a second listener.
        /// </summary>
        private void OnEnable()
        {
            EventHandler.OnItemCrafted.AddListener(UpdateItem);
            EventHandler.OnItemPicked.AddListener(UpdateItem);
        }
        private void OnDisable()
        {
            EventHandler.OnItemCrafted.RemoveListener(UpdateItem);
            EventHandler.OnItemPicked.RemoveListener(UpdateItem);
        }
        void UpdateItem()
        {
            // No-op until one of the Load methods has set the item.
            if(resourceItem != null)
            {
                // Detail mode fetches the inventory entry again because crafting or picking may
                // have changed its count; plain mode reuses the stored item.
                if(resourceItemDetail != null)
                {
                    resourceItemDetail = InventoryManager.instance.GetResourceItem(resourceItem.ID);
                    UpdateResourceItemDetailUI();
                }
                else
                {
                    UpdateResourceItemUI();
                }
            }
               
        }
        public void LoadResourceItem(ResourceItem item)
        {
            resourceItem = item;
            itemIcon = InventoryManager.instance.GetResourceItemSprite(item.ID);
            UpdateResourceItemUI();
        }
        public void LoadResourceDetailItem(Item item)
        {
            resourceItem = item;
            resourceItemDetail = InventoryManager.instance.GetResourceItem(resourceItem.ID);
            itemIcon = InventoryManager.instance.GetResourceItemSprite(item.ID);
            UpdateResourceItemDetailUI();
        }
        public void UpdateResourceItemUI()
        {
            itemImage.texture = itemIcon.textureImage;
            // Example: quantity 4 gives "x4".
            itemText.text = ("x" + resourceItem.quantity);
        }
        public void UpdateResourceItemDetailUI()
        {
            itemImage.texture = itemIcon.textureImage;
            // Example: inventory holds 3 and the given item's quantity is 5, giving "3/5".
            itemText.text = (resourceItemDetail.quantity + "/" + resourceItem.quantity);
        }
    }
}
