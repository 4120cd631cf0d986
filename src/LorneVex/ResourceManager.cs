/*
 * Changes the resource quantities held by InventoryManager in three ways: one pickup by ID, a
 * per-item reward bonus, or doubling every stack. Each path edits the live array, saves it once
 * through UpdateResourceItemsToInventory, then sends OnItemPicked.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelPlay;
using System.Linq;

namespace LorneVex
{
    [DevClassHeader("Resource Manager")]
    public class ResourceManager : DevMonoBehaviour
    {
        public static ResourceManager instance;
        /// <summary>
        /// Holds the entry last looked up by AddResourceItem.
        /// </summary>
        Item resourceItem;

        private void Awake()
        {

            MakeSingleton();
        }

        void MakeSingleton()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void AddResourceItem(int resourceID)
        {
            Debug.Log("Adding Pick Up Item");

            // The lookup returns an entry of resourceItemsArray, so the increment is part of what
            // the next save writes.
            resourceItem = InventoryManager.instance.GetResourceItem(resourceID); //get scriptable resource from item ID my scene resource gameobject
            resourceItem.quantity += 1;
            InventoryManager.instance.UpdateResourceItemsToInventory();

            EventHandler.OnItemPicked.Send();




        }

        public void ReweardExtraResources()
        {
            Debug.Log("Reward Extra Resources");

            for (int i = 0; i < InventoryManager.instance.resourceItemsArray.Length; i++)
            {
                // Each item gets its own bonus, e.g. quantity 5 with resourcesToReward 3 becomes
                // 8.
                InventoryManager.instance.resourceItemsArray[i].quantity += InventoryManager.instance.resourceItemsArray[i].resourcesToReward;
            }

            
            InventoryManager.instance.UpdateResourceItemsToInventory();

            EventHandler.OnItemPicked.Send();


        }

        public void DoubleResources()
        {
            Debug.Log("Reward Double Resources");

            for (int i = 0; i < InventoryManager.instance.resourceItemsArray.Length; i++)
            {
                // Every stack doubles, e.g. 5 becomes 10, while an empty stack stays 0.
                InventoryManager.instance.resourceItemsArray[i].quantity *= 2;
            }


            InventoryManager.instance.UpdateResourceItemsToInventory();

            EventHandler.OnItemPicked.Send();
        }


    }
}
