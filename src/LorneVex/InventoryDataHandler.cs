using System;
using UnityEngine;
using VoxelPlay;

namespace LorneVex
{
    [Serializable]
    public class BlockItem
    {
        public string blockName;
        public int ID;
        public bool lockingState;
        public int unlockingIndex;
    }

    [Serializable]
    public class Item
    {
        [Tooltip("ID of Item (Assign Unique ID to each item")]
        public int ID;

        [Tooltip("Available Quantity in Inventory")]
        public int quantity;
    }

    [Serializable]
    public class ResourceItem : Item
    {
        public int resourcesToReward;
    }

    [Serializable]
    public class ItemIcon
    {
        /// <summary>
        /// Paired with an item through its ID.
        /// </summary>
        public int ID;
        public Texture2D textureImage;
    }

    [Serializable]
    public class CraftableItemModel
    {
        public int ID;
        public ModelDefinition modelDefinition;
    }

    [Serializable]
    public class CraftableItem : Item
    {
        /// <summary>
        /// Here quantity means how many of the resource with that ID one craft uses up, not how
        /// many are held.
        /// </summary>
        public Item[] requiredResources;
    }


    public class InventoryDataHandler : DevMonoBehaviour
    {

        [Header("Craftable Items")]
        [DevEditorToolbar("Data Assets")]
        public CraftableItemScriptableObject craftableItem;
        public CraftableItemIconScriptableObject craftableItemIcon;
        public CraftableItemModelScriptableObject craftableItemModel;

        [Header("Resource Items")]
        public ResourceItemScriptableObject resourceItem;
        public ResourceItemIconScriptableObject resourceItemIcon;

        [DevEditorToolbar("Inventory")]
        public ResourceItem[] resourceItemsArray;
        public CraftableItem[] craftableItemsArray;
    }
}
