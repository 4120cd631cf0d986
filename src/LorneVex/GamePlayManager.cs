/*
 * Drives the in-game UI of one scene: it switches panels, toggles movement and build buttons, and
 * logs each navigation step as a GameAnalytics design event. The panel and button fields are
 * inherited from GamePlayHandler, and the static instance lets other scripts reach this manager.
 * Ads, the rate link, the feedback mail and the remove-ads key all go through
 * AdsAnalyticsManager.instance. PlayerPrefs holds the first-run and remove-ads flags, and
 * PrefsHandler holds the rate-us state. LoadMainMenuScene starts an async scene load whose
 * progress Update copies to the loading bar.
 */
using LorneVex;
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;
using VoxelPlay;

namespace LorneVex
{
    [DevClassHeader("Game Play Manager", true, "icon_v2")]
    public class GamePlayManager : GamePlayHandler
    {
        // Static singleton instance
        public static GamePlayManager instance;
        /// <summary>
        /// Set only by LoadMainMenuScene; while null, Update leaves the loading bar alone.
        /// </summary>
        AsyncOperation asyncOperation;
        /// <summary>
        /// Assigned in the Inspector; GetExtraResources calls its Show.
        /// </summary>
        public RewardedVideoManger rewardedVideoManger;
        // Initialize the singleton instance.
        private void Awake()
        {
            // Puts the time scale back to 1 when the scene starts, so timers and physics run at
            // normal speed even if an earlier scene changed it.
            Time.timeScale = 1;
            // Not made persistent, so the manager goes with its scene; after a reload the old
            // instance compares equal to null in Unity and the new one takes over.
            MakeSingleton();

            // "FTFU" becomes 1 only in FTUEComplete; the default 0 shows the first-run panel
            // instead of the game HUD.
            if (PlayerPrefs.GetInt("FTFU", 0) == 1)
            {
                ftuePanel.SetActive(false);
                gamePlayPanel.SetActive(true);
            }
            else
            {
                ftuePanel.SetActive(true);
                gamePlayPanel.SetActive(false);
            }

            // Same key that AdsAnalyticsManager.IsInAppPurchased checks; the button hides only
            // when it equals 1.
            if (PlayerPrefs.GetInt("RemoveAds") == 1)
            {
                removeAdsButton.SetActive(false);
            }
        }
        void ShowSelectedBlock()
        {
            VoxelPlayPlayer.instance.selectedItemIndex = 2;
        }
        //Make Singleton Instance
        private void MakeSingleton()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }

            gameObject.name = "[MANAGER]- GAME_PLAY_MANAGER";
        }

        void Update()
        {
            // Unity reports async load progress from 0 to 0.9 before activating the scene, so the
            // bar fills to about 90% before the switch.
            if (asyncOperation != null && !asyncOperation.isDone)
            {
                loadingBar.fillAmount = asyncOperation.progress;
            }
        }


        #region UI METHODS
        /// <summary>
        /// Shows crafting inside the inventory: EnablePanel hides the sibling panels, and the
        /// inventory container is kept on.
        /// </summary>
        public void OpenCraftingPanel()
        {
            
            EnablePanel(craftingPanel);
            mainInventoryPanel.SetActive(true);
            GameAnalytics.NewDesignEvent("UI_Navigation:Inventory_Screen:Blue_Print_BthClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Screen:Screen_Opened");
        }
        /// <summary>
        /// True opens the detail view and false closes it, and each direction logs its own pair of
        /// events.
        /// </summary>
        public void OpenCraftingDetailPanel(bool state)
        {
           
            craftingDetailPanel.SetActive(state);
            if (state)
            {
                GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Screen:Blue_Print_BthClick");
                GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Detail_Screen:Screen_Opened");
            }
            else
            {
                GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Detail_Screen:Return_BthClick");
                GameAnalytics.NewDesignEvent("UI_Navigation:Blue_Print_Detail_Screen:Screen_Closed");
            }
        }
        public void OpenBlocksPanel()
        {
            EnablePanel(blocksPanel);
            GameAnalytics.NewDesignEvent("UI_Navigation:Inventory_Screen:Blocks_BthClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:Block_Screen:Screen_Opened");
        }
        /// <summary>
        /// Full blocks and vegetation are mutually exclusive tabs inside the blocks panel, and each
        /// opener hides the other.
        /// </summary>
        public void OpenFullBlocksPanel()
        {
            fullBlocksPanel.SetActive(true);
            vegetationPanel.SetActive(false);
            GameAnalytics.NewDesignEvent("UI_Navigation:Block_Screen:Full_Blocks_BthClick");
        }
        public void OpenVegetationPanel()
        {
            vegetationPanel.SetActive(true);
            fullBlocksPanel.SetActive(false);
            GameAnalytics.NewDesignEvent("UI_Navigation:Block_Screen:Vegetation_Blocks_BthClick");
        }
        /// <summary>
        /// Hides all four top panels, then shows the target; the target is normally one of the
        /// four, so showing it first would have it hidden again. mainInventoryPanel is not touched
        /// here and is set by the callers.
        /// </summary>
        private void EnablePanel(GameObject panelToActive)
        {
            craftingPanel.SetActive(false);
            blocksPanel.SetActive(false);
            gamePlayPanel.SetActive(false);
            settingPanel.SetActive(false);
            panelToActive.SetActive(true);
        }
        #endregion

        #region BUTTON METHODS
        public void OpenInventoryPanel()
        {
            Debug.Log("Open Inventory Panel");
            // While unrated, every third opening shows the rate-us prompt: the counter goes 0, 1,
            // 2, and on 3 the panel opens and the counter resets to 0. Once SubmitRateUs sets
            // IS_RATED to 1, each opening shows a gameplay interstitial instead.
            if (PrefsHandler.GetInstance().IS_RATED == 0)
            {
                PrefsHandler.GetInstance().RATE_US_COUNTER++;
                if (PrefsHandler.GetInstance().RATE_US_COUNTER == 3)
                {
                    OpenRateUsPanel();
                    PrefsHandler.GetInstance().RATE_US_COUNTER = 0;
                }
            }
            else
            {
                AdsAnalyticsManager.instance.ShowGamePlayAd();
            }

            // Sorting order -1 puts the voxel UI canvas behind the inventory panels; Back and
            // ResetPlayerAnalytics restore it to 3.
            VoxelPlayUI.instance.canvas.GetComponent<Canvas>().sortingOrder = -1;
            OpenBlocksPanel();
            mainInventoryPanel.SetActive(true);


            GameAnalytics.NewDesignEvent("UI_Navigation:Game_Play_Screen:Open_Inventory_BthClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:Inventory_Screen:Screen_Opened");
        }

        public void OpenSettingsPanel()
        {
            EnablePanel(settingPanel);
            GameAnalytics.NewDesignEvent("UI_Navigation:Inventory_Screen:Settings_BthClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:Setting_Screen:Screen_Opened");

        }
        /// <summary>
        /// Undoes OpenInventoryPanel: HUD panel back, canvas order back to 3, inventory container
        /// hidden.
        /// </summary>
        public void Back()
        {
            EnablePanel(gamePlayPanel);
            VoxelPlayUI.instance.canvas.GetComponent<Canvas>().sortingOrder = 3;
            mainInventoryPanel.SetActive(false);
            GameAnalytics.NewDesignEvent("UI_Navigation:Inventory_Screen:Back_BthClick");
        }

        /// <summary>
        /// Same UI reset as Back, but it logs the settings-screen main-menu events and the return
        /// to the gameplay screen.
        /// </summary>
        public void ResetPlayerAnalytics()
        {
            EnablePanel(gamePlayPanel);
            VoxelPlayUI.instance.canvas.GetComponent<Canvas>().sortingOrder = 3;
            mainInventoryPanel.SetActive(false);
            GameAnalytics.NewDesignEvent("UI_Navigation:Setting_Screen:Main_Menu_BthClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:Setting_Screen:Screen_Closed");

            GameAnalytics.NewDesignEvent("UI_Navigation:Game_Play_Screen:Screen_Opened");
        }
        public void SaveWorldAnalytics()
        {
            GameAnalytics.NewDesignEvent("UI_Navigation:Setting_Screen:Save_World_BthClick");
        }

        public void LoadMainMenuScene()
        {

            // The interstitial is requested before the load starts; the ads manager persists
            // across scenes, so it outlives this scene.
            AdsAnalyticsManager.instance.ShowMainMenuAd();

            loadingPanel.SetActive(true);

            GameAnalytics.NewDesignEvent("UI_Navigation:Setting_Screen:Main_Menu_BthClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:Setting_Screen:Screen_Closed");
            GameAnalytics.NewDesignEvent("UI_Navigation:Loading_Screen:Screen_Opened");

            // Loads by name, so the scene must be in the build list; when it activates it replaces
            // this scene, and Update drives the loading bar until then.
            asyncOperation = SceneManager.LoadSceneAsync("MainMenuScene");
        }

        public void ChangeResourcePanelState(bool state)
        {
            // The button sound plays only when the panel closes.
            getResourcesPanel.SetActive(state);
            if (state == false)
            {
                PlayButtonSFX();
            }
        }

        #endregion

        #region FEEDBACK METHODS
        void PlayButtonSFX()
        {
            // With no SoundManager in the scene the sound is skipped rather than failing.
            if (SoundManager.instance)
            {
                SoundManager.instance.PlaySound(SoundsEnum.Button.ToString(), true);
            }
        }
        /// <summary>
        /// First step of the rating flow: panel 01 leads to OpenRateUsPanel2 for a rating or
        /// OpenRateUsPanel3 for feedback.
        /// </summary>
        public void OpenRateUsPanel()
        {
            PlayButtonSFX();
            rateUSPanel01.SetActive(true);
            GameAnalytics.NewDesignEvent("UI_Navigation:EnjoyingGame_Panel:Panel_Opened");
        }


        public void OpenRateUsPanel2()
        {
            PlayButtonSFX();
            rateUSPanel01.SetActive(false);
            rateUSPanel02.SetActive(true);
            GameAnalytics.NewDesignEvent("UI_Navigation:EnjoyingGame_Panel:Yes_BtnClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:EnjoyingGame_Panel:Panel_Closed");
            GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Panel:Panel_Opened");
        }
        /// <summary>
        /// Answers No on the enjoying-game panel 01: hides it and opens the feedback panel.
        /// </summary>
        public void OpenRateUsPanel3()
        {
            PlayButtonSFX();
            rateUSPanel01.SetActive(false);
            rateUSPanel03.SetActive(true);
            GameAnalytics.NewDesignEvent("UI_Navigation:EnjoyingGame_Panel:No_BtnClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:EnjoyingGame_Panel:Panel_Closed");
            GameAnalytics.NewDesignEvent("UI_Navigation:Feedback_Panel:Panel_Opened");
        }
        /// <summary>
        /// Hides all three panels whichever is open and always logs both close events.
        /// </summary>
        public void CloseRateUsPanel()
        {
            PlayButtonSFX();
            rateUSPanel01.SetActive(false);
            rateUSPanel02.SetActive(false);
            rateUSPanel03.SetActive(false);
            GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Panel:Panel_Closed");
            GameAnalytics.NewDesignEvent("UI_Navigation:Feedback_Panel:Panel_Closed");
        }

        public void SubmitFeedBack()
        {
            // Only opens the mail draft; IS_RATED stays 0, so the every-third-opening prompt keeps
            // coming.
            AdsAnalyticsManager.instance.SendEmail();
            CloseRateUsPanel();
            GameAnalytics.NewDesignEvent("UI_Navigation:Feedback_Panel:Yes_BtnClick");
        }
        public void SubmitRateUs()
        {
            // From here on OpenInventoryPanel skips the counter and shows gameplay ads.
            PrefsHandler.GetInstance().IS_RATED = 1;
            Application.OpenURL(AdsAnalyticsManager.instance.GetRateLink());
            CloseRateUsPanel();
            GameAnalytics.NewDesignEvent("UI_Navigation:RateUs_Panel:Yes_BtnClick");
        }
        #endregion

        public void SetFlyModeUI()
        {

            // Fly mode: fly up and down plus the walk button replace fly and jump; SetWalkModeUI
            // sets the exact mirror image.
            flyButton.SetActive(false);
            flyUpButton.SetActive(true);
            flyDownButton.SetActive(true);
            walkButton.SetActive(true);
            jumpButton.SetActive(false);
        }
        public void SetWalkModeUI()
        {
            
            flyButton.SetActive(true);
            flyUpButton.SetActive(false);
            flyDownButton.SetActive(false);
            walkButton.SetActive(false);
            jumpButton.SetActive(true);
        }
        public void SetBuildUI(bool state)
        {
            Debug.Log("Setting Build Button UI");
            // Exactly one of the two build buttons is visible at a time.
            buildBlueprintButton.SetActive(state);
            buildBlockButton.SetActive(!state);

        }
        public void SetTorch()
        {
            Debug.Log("Set Torch");
            VoxelPlayFirstPersonController.instance.BuildTorch(0);
            // Closes the inventory after the torch call, the same way Back does.
            Back();
        }

        public void BuyItem()
        {
            PlayButtonSFX();
            GameAnalytics.NewDesignEvent("UI_Navigation:Setting_Screen:Remove_Ads_BthClick");
            // Starts the purchase with the ads manager's key; nothing here sets the RemoveAds
            // pref.
            IAPPlugin.BuyProduct(AdsAnalyticsManager.instance.removeAdsInAppKey);
        }

        public void ShowNoAddPanel(bool state)
        {
            noAdPanel.SetActive(state);
            // The resources panel is hidden on both open and close.
            getResourcesPanel.SetActive(false);
            if (state == false)
            {
                PlayButtonSFX();
            }
        }

        public void ShowSavedWorldPanel(bool show)
        {
            savedWorldPanel.SetActive(show);
            if (show)
            {
                // An interstitial on open, the button sound on close.
                AdsAnalyticsManager.instance.ShowGamePlayAd();
            }
            else
            {
                PlayButtonSFX();
            }
        }

        public void FTUEComplete()
        {
            // Stores the flag, so later Awake calls go straight to the game HUD.
            PlayerPrefs.SetInt("FTFU", 1);
            ftuePanel.SetActive(false);
            gamePlayPanel.SetActive(true);
        }

        public void GetExtraResources()
        {
           
            PlayButtonSFX();
            // The reward kind is stored on the shared ads manager before the video starts, so it
            // is already set when the video finishes.
            AdsAnalyticsManager.instance.eRewardedVideoType = eRewardedVideoType.ExtraResources;
           rewardedVideoManger.Show();

        }

        public void SetBlockImage(Texture texture)
        {
            blockImage.texture = texture;
        }

        public void ShowOfferPanel(bool show)
        {
            specialOfferPanel.SetActive(show);
        }
    }
}
