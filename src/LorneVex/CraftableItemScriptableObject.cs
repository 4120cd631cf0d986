/*
 * Lets designers make an asset, via the LorneVex/Inventory menu, that holds an array of craftable
 * item definitions.
 */
using System;
using UnityEngine;

namespace LorneVex {
    [Serializable]
    [CreateAssetMenu (fileName = "Craftable_Items", menuName = "LorneVex/Inventory/CraftableItems")]
    public class CraftableItemScriptableObject : ScriptableObject
    {
        public CraftableItem[] craftableItemsArray;
    }
}
