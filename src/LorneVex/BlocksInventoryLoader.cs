using UnityEngine;
using VoxelPlay;

namespace LorneVex
{
    [DevClassHeader("Blocks Inventory Loader", true, "icon_v2", false, "")]
    public class BlocksInventoryLoader : DevMonoBehaviour
    {
        public GameObject fullBlockItem;
        public GameObject fullBlockContentPanel;

        public GameObject vegetationBlockItem;
        public GameObject vegetationBlockContentPanel; 



        /// <summary>
        /// Built once; definitions added after Awake get no entry.
        /// </summary>
        void Awake()
        {            
            LoadBlocksInventory();
        }

        void LoadBlocksInventory()
        {

            for (int i = 0; i < VoxelPlayEnvironment.instance.voxelDefinitions.Count; i++)
            {
                // Overwrites voxelID with the list position on every load. BlockItemUI selects
                // with voxelID + 1, so list order decides the selected index.
                VoxelPlayEnvironment.instance.voxelDefinitions[i].voxelID = i;

                // Anything that isn't FullBlock goes to the vegetation panel, not only vegetation
                // types.
                if (VoxelPlayEnvironment.instance.voxelDefinitions[i].voxelType == VoxelDefinition.VoxelType.FullBlock)
                {
                    PopulateFullBlockInventoryItem(VoxelPlayEnvironment.instance.voxelDefinitions[i]);
                }
                else
                {
                    PopulateVegetationBlockInventoryItem(VoxelPlayEnvironment.instance.voxelDefinitions[i]);
                }
            }
        }

        public void PopulateFullBlockInventoryItem(VoxelDefinition voxelDefinition)
        {
            GameObject InventoryItem = Instantiate(fullBlockItem);
            // SetParent keeps the world transform by default, so the transform is reset
            // afterwards.
            InventoryItem.transform.SetParent(fullBlockContentPanel.transform);
            InventoryItem.transform.ResetTransformScaleAndPosition();
            InventoryItem.name = "Block - " + voxelDefinition.name;
            InventoryItem.GetComponent<BlockItemUI>().LoadResourceItem(voxelDefinition);
        }


        public void PopulateVegetationBlockInventoryItem(VoxelDefinition voxelDefinition)
        {
            GameObject InventoryItem = Instantiate(vegetationBlockItem);
            InventoryItem.transform.SetParent(vegetationBlockContentPanel.transform);
            InventoryItem.transform.ResetTransformScaleAndPosition();
            InventoryItem.name = "Vegetation - " + voxelDefinition.name;
            InventoryItem.GetComponent<BlockItemUI>().LoadResourceItem(voxelDefinition);
        }
    }
}
