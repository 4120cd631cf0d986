using UnityEngine;
using UnityEngine.UI;
namespace LorneVex
{
    public class CraftableItemUI : DevMonoBehaviour
    {
        public RawImage itemImage;
        public Text itemText;
        CraftableItem craftableItem;
        ItemIcon itemIcon;

        void OnEnable()
        {
            EventHandler.OnItemUsed.AddListener(OnItemUsed);
            EventHandler.OnItemCrafted.AddListener(OnItemCrafted);
        }

        void OnDisable()
        {
            EventHandler.OnItemUsed.RemoveListener(OnItemUsed);
            EventHandler.OnItemCrafted.RemoveListener(OnItemCrafted);
        }

        void OnItemUsed(int itemID)
        {
            if (craftableItem != null && craftableItem.ID == itemID)
            {
                // Re-fetched from InventoryManager so the shown quantity comes from the current
                // inventory entry.
                craftableItem = InventoryManager.instance.GetCraftableItem(itemID);
                UpdateResourceItemUI();
            }
        }

        /// <summary>
        /// The crafted event carries no ID, so every loaded entry refreshes itself.
        /// </summary>
        void OnItemCrafted()
        {
            if (craftableItem != null)
            {
                craftableItem = InventoryManager.instance.GetCraftableItem(craftableItem.ID);
                UpdateResourceItemUI();
            }
        }

        public void LoadResourceItem(CraftableItem item)
        {
            craftableItem = item;
            // The icon is looked up only here, and later refreshes change only the quantity text.
            // This must run before UpdateResourceItemUI.
            itemIcon = InventoryManager.instance.GetCraftableItemSprite(item.ID);
            UpdateResourceItemUI();
        }

        public void UpdateResourceItemUI()
        {
            itemImage.texture = itemIcon.textureImage;
            itemText.text = craftableItem.quantity.ToString();
        }

        public void OpenCraftDetailPanel()
        {
            GamePlayManager.instance.OpenCraftingDetailPanel(true);
            CraftableInventoryDetailLoader.instance.LoadCraftableItemDetail(craftableItem);
        }
    }
}
