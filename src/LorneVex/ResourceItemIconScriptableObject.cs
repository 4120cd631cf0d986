using System;
using UnityEngine;

namespace LorneVex {
    /// <summary>
    /// Asset list of resource item icons, made from the Create menu.
    /// </summary>
    [Serializable]
    [CreateAssetMenu (fileName = "Resource_Items_Icons", menuName = "LorneVex/Inventory/ResourceItemsIcon")]
    public class ResourceItemIconScriptableObject : ScriptableObject
    {
        public ItemIcon[] resourceItemsIconsArray;
    }
}
