/*
 * Lets designers make an asset, via the LorneVex/Inventory menu, that holds an array of craftable
 * item models.
 */
using System;
using UnityEngine;

namespace LorneVex {
    [Serializable]
    [CreateAssetMenu (fileName = "Craftable_Items_Model", menuName = "LorneVex/Inventory/CraftableItemsModel")]
    public class CraftableItemModelScriptableObject : ScriptableObject
    {
        public CraftableItemModel[] craftableItemModels;
    }
}
