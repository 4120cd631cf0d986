/*
 * Drives the main menu's panels, moving between the main menu, world selection, loading, exit and
 * resource-offer panels, tracking the current screen in menuState and reporting each move as a
 * GameAnalytics design event. EnablePanel hides four fixed panels before showing the requested
 * one, so of those four only the requested one stays visible. Back toggles between the main menu
 * and exit panels, and the Escape key opens the resource offer, whose close buttons come back
 * through Back or OpenMainMenuPanel. The gameplay scene loads asynchronously with activation held
 * for ten seconds while Update shows progress on a bar. Ad, purchase and rewarded-video requests
 * go to AdsAnalyticsManager, IAPPlugin and RewardedVideoManger.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

namespace LorneVex
{
    [DevClassHeader("Main Menu Manager")]
    public class MainMenuManager : MainMenuHandler
    {
        /// <summary>
        /// Scene load started by LoadScene; it stays null until then, which keeps Update from
        /// touching the progress bar.
        /// </summary>
        AsyncOperation asyncOperation;
        /// <summary>
        /// Set by the first instance to wake; later copies destroy their GameObject in
        /// MakeSingleton.
        /// </summary>
        public static MainMenuManager instance;

        public RewardedVideoManger rewardedVideoManger;

        private void Awake()
        {
            // Resets the time scale to 1 so the menu runs at normal speed even if an earlier scene
            // left time paused.
            Time.timeScale = 1;
            MakeSingleton();
        }

        void MakeSingleton()
        {
            if(instance==null)
            {
                instance = this;
            }
            else
            if (instance != this)
            {
                Destroy(gameObject);
            }
            name = "[MANAGER]- MAIN_MENU_MANAGER";
        }     


        private void Start()
        {
            // A stored RemoveAds value of 1 hides the remove-ads button; any other value,
            // including the default 0 for a missing key, keeps it.
            if(PlayerPrefs.GetInt("RemoveAds") ==1)
            {
                removeAdsButton.gameObject.SetActive(false);
            }

            AdsAnalyticsManager.instance.LoadMainMenuAds();
            // Play stays disabled until a world is chosen; LoadSelectedWorld in
            // WorldSelectioManager enables it again.
            playButton.interactable = false;
            GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Screen_Opened");
        }

        private void Update()
        {
            if (asyncOperation!=null)
            {
                if (!asyncOperation.isDone)
                {
                    // While activation is held back, Unity's progress stops at 0.9, so the bar
                    // fills to about 90 percent until ActiveSceneActivation lets the scene switch.
                    loadingProgressBar.fillAmount = asyncOperation.progress;
                }
            }

            // Escape opens the resource offer only on the main menu; in other menu states
            // OpenResourceOfferPanel does nothing.
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                OpenResourceOfferPanel();
            }
        }

        public void EnableTapButton()
        {
            TapButton.gameObject.SetActive(true);            
            GameAnalytics.NewDesignEvent("UI_Navigation:Loading_Screen:Screen_Closed");
        }

        public void OpenMainMenuPanel()
        {
            PlayButtonSFX();
            EnablePanel(mainMenuPanel);
            // Navigation events are sent only when coming back from world selection; other callers
            // just switch panels.
            if(menuState == MenuState.WorldSelection)
            {
                GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Back_BtnClick");
                GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Closed");
                GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Screen_Opened");
            }
            menuState = MenuState.MainMenu;
        }

        public void OpenWorldSelectionPanel()
        {
            PlayButtonSFX();
            EnablePanel(worldSelectionPanel);
            menuState = MenuState.WorldSelection;
            // The selection resets each time this panel opens, so a world must be clicked again
            // before Play works.
            playButton.interactable = false;
            AdsAnalyticsManager.instance.ShowSelectionSceneAd();
            GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Play_BtnClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Screen_Closed");
            GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Opened");
        }

        public void LoadScene()
        {
            PlayButtonSFX();
            if(PlayerPrefs.GetInt("RemoveAds") != 1)
                nativeAdCanvas.SetActive(true);
            EnablePanel(loadingPanel);

            GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Play_BtnClick");
            GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Closed");
            GameAnalytics.NewDesignEvent("UI_Navigation:World_Loading_Screen:Screen_Opened");  
            
            // Activation is held off and released by Invoke after 10 seconds, so the loading panel
            // shows at least that long even if loading ends sooner; the string must match
            // ActiveSceneActivation.
            asyncOperation = SceneManager.LoadSceneAsync("GamePlayScene");
            asyncOperation.allowSceneActivation = false;
            Invoke("ActiveSceneActivation", 10f);
        }

        private void ActiveSceneActivation()
        {
            asyncOperation.allowSceneActivation = true;
        }

        /// <summary>
        /// The resource offer and ad panels are not in this set, so they keep whatever state they
        /// had.
        /// </summary>
        private void EnablePanel(GameObject panelToActive)
        {
            mainMenuPanel.SetActive(false);
            loadingPanel.SetActive(false);
            gameExitPanel.SetActive(false);
            worldSelectionPanel.SetActive(false);
            panelToActive.SetActive(true);    
        }


        /// <summary>
        /// menuState stays MainMenu while the offer shows, so a following Back or OpenExitPanel
        /// moves on to the exit panel.
        /// </summary>
        public void OpenResourceOfferPanel()
        {
            if(menuState == MenuState.MainMenu)
            {
                EnablePanel(resourceOfferPanel);
            }
        }

        /// <summary>
        /// Since menuState is still MainMenu from the offer, Back opens the exit panel and requests
        /// the exit ad.
        /// </summary>
        public void OpenExitPanel()
        {
            resourceOfferPanel.SetActive(false);
            Back();
        }

        /// <summary>
        /// Closing the no-ad notice with false calls Back, which goes from the main menu state to
        /// the exit panel.
        /// </summary>
        public void ShowNoAddOfferPanel(bool state)
        {
            noresourceAdPanel.SetActive(state);
            resourceOfferPanel.SetActive(false);
            if(!state)
            {
                Back();  
            }
        }

        public void CloseExitOfferPanel()
        {
            resourceOfferPanel.SetActive(false);
            OpenMainMenuPanel();
        }

        /// <summary>
        /// The video type must be set before Show, because RewardedVideoManger reads it to pick its
        /// events and reward.
        /// </summary>
        public void ShowResourceOfferVideo()
        {
            AdsAnalyticsManager.instance.eRewardedVideoType = eRewardedVideoType.ResourceOffer;            
            rewardedVideoManger.Show();
        }

        /// <summary>
        /// Two-state toggle: MainMenu goes to the exit panel and Exit returns to the main menu;
        /// WorldSelection and any other state are ignored.
        /// </summary>
        public void Back()
        {
            switch (menuState)
            {
                case MenuState.MainMenu:
                    {
                        EnablePanel(gameExitPanel);
                        menuState = MenuState.Exit;
                        AdsAnalyticsManager.instance.ShowAppExitAd();

                        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Sceen_Closed");
                        GameAnalytics.NewDesignEvent("UI_Navigation:Exit_Panel:Panel_Opened");

                        break;
                    }
                case MenuState.Exit:
                    {
                        EnablePanel(mainMenuPanel);
                        menuState = MenuState.MainMenu;

                        GameAnalytics.NewDesignEvent("UI_Navigation:Exit_Panel:No_BtnClick");
                        GameAnalytics.NewDesignEvent("UI_Navigation:Exit_Panel:Panel_Closed");
                        GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Sceen_Opened");
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }


        public void QuitApplication()
        {
            PlayButtonSFX();
            GameAnalytics.NewDesignEvent("UI_Navigation:Exit_Panel:Yes_BtnClick");
            Application.Quit();
        }

        public void OpenMoreAppsLink()
        {
            PlayButtonSFX();
            GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:MoreApps_BtnClick");
            Application.OpenURL(AdsAnalyticsManager.instance.GetMoreAppsLink());
        }

        public void RestorePurchases()
        {
            PlayButtonSFX();
            IAPPlugin.RestorePurchases();
            GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Restore_Purchase_BtnClick");
        }

        public void BuyItem()
        {
            PlayButtonSFX();
            IAPPlugin.BuyProduct(AdsAnalyticsManager.instance.removeAdsInAppKey);
            GameAnalytics.NewDesignEvent("UI_Navigation:Main_Menu_Screen:Remove_Ads_BtnClick");
        }

        public void PlayButtonSFX()
        {
            // The Unity null check skips the sound when no SoundManager exists; passing true plays
            // it as a 2D sound.
            if(SoundManager.instance)
                 SoundManager.instance.PlaySound(SoundsEnum.Button.ToString(), true);
        }

        private void OnApplicationPause(bool pause)
        {
        }

        /// <summary>
        /// Shows or hides the no-ad notice and always closes the new-world reward panel behind it.
        /// </summary>
        public void ShowNoAddPanel(bool state)
        {
            noAdPanel.SetActive(state);
            createNewWorldRewardPanel.SetActive(false);
        }

        public void ShowNewWorldRewardPanel(bool show)
        {
            createNewWorldRewardPanel.SetActive(show);
            // Only closing counts as a cancel: it plays the button sound and sends the cancel and
            // screen-change events.
            if(!show)
            {
                PlayButtonSFX();
                GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Watch_Video_Screen:Cancel_BtnClick");
                GameAnalytics.NewDesignEvent("UI_Navigation:World_Selection_Screen:Screen_Opened");
                GameAnalytics.NewDesignEvent("UI_Navigation:Create_New_World_Watch_Video_Screen:Screen_Closed");
            }
        }

        public void CreateNewWorldReward()
        {
            PlayButtonSFX();
            // Marks the pending reward as NewWorld before Show; on completion RewardedVideoManger
            // opens the world name panel.
            AdsAnalyticsManager.instance.eRewardedVideoType = eRewardedVideoType.NewWorld;            
            rewardedVideoManger.Show();
        }
    }
}
