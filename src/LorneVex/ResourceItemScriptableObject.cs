using System;
using UnityEngine;

namespace LorneVex {
    /// <summary>
    /// Asset list of resource item definitions, made from the Create menu.
    /// </summary>
    [Serializable]
    [CreateAssetMenu (fileName = "Resource_Items", menuName = "LorneVex/Inventory/ResourceItems")]
    public class ResourceItemScriptableObject : ScriptableObject
    {
        public ResourceItem[] resourceItemsArray;
    }
}
