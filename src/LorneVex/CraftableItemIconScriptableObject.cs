/*
 * Lets designers make an asset, via the LorneVex/Inventory menu, that holds an array of craftable
 * item icons.
 */
using System;
using UnityEngine;

namespace LorneVex {
    [Serializable]
    [CreateAssetMenu (fileName = "Craftable_Items_Icons", menuName = "LorneVex/Inventory/CraftableItemsIcon")]
    public class CraftableItemIconScriptableObject : ScriptableObject
    {
        public ItemIcon[] craftableItemsIconArray;
    }
}
