using UnityEngine;
using UnityEngine.UI;
using VoxelPlay;

namespace LorneVex
{
    public class BlockItemUI : DevMonoBehaviour
    {
        public RawImage itemImage;

        VoxelDefinition voxelDefination;


        public void LoadResourceItem(VoxelDefinition voxelDefination)
        {
            this.voxelDefination = voxelDefination;
            UpdateResourceItemUI();
        }

        public void UpdateResourceItemUI()
        {
            // Only the side texture is used as the icon.
            itemImage.texture = voxelDefination.textureSide;
        }

        public void SelectVoxel()
        {
            Debug.Log("Select Block");
            // The index is the voxel's list position plus one, because index 0 is what SelectTorch
            // selects. BlocksInventoryLoader sets voxelID to that list position.
            VoxelPlayPlayer.instance.selectedItemIndex = voxelDefination.voxelID + 1;
            GamePlayManager.instance.Back();
            GamePlayManager.instance.SetBuildUI(false);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Block_Screen:On_Block_BthClick");
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("UI_Navigation:Block_Screen:Screen_Closed");
        }

        public void SelectTorch()
        {
            VoxelPlayPlayer.instance.selectedItemIndex = 0;
            GamePlayManager.instance.Back();
            GamePlayManager.instance.SetBuildUI(false);
        }
    }
}
