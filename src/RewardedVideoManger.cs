/*
 * Wraps ConsoliAds rewarded videos for one ad zone, showing a video when one is loaded and
 * granting the matching reward when it completes. The reward kind is not passed in; Show and
 * CompleteReward both read AdsAnalyticsManager.instance.eRewardedVideoType, which callers set
 * beforehand. When no video is ready, Show opens a no-ad panel on the main menu or gameplay screen
 * instead. Completion arrives through an event subscribed only while this component is enabled.
 */
using UnityEngine;
using GameAnalyticsSDK;

using LorneVex;

public class RewardedVideoManger : MonoBehaviour
{
    void OnEnable()
    {
        // Subscribing here and removing in OnDisable keeps a disabled or destroyed manager from
        // granting rewards.
        ConsoliAds.onRewardedVideoAdCompletedEvent += CompleteReward;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= CompleteReward;
    }

    void Start()
    {
        // Loads a video at start so one may be ready by the first Show.
        ConsoliAds.Instance.LoadRewarded(AdZoneIntegrated.WatchForReward);
    }

    public bool IsLoaded()
    {
        return ConsoliAds.Instance.IsRewardedVideoAvailable(AdZoneIntegrated.WatchForReward);
    }

    public void Show()
    {
        if(IsLoaded())
        {            
            ConsoliAds.Instance.ShowRewardedVideo(AdZoneIntegrated.WatchForReward);
             // A new load is requested right after showing so the next request can find a video
             // ready.
             ConsoliAds.Instance.LoadRewarded(AdZoneIntegrated.WatchForReward);

            // Events name the panel whose video was shown; types not listed send nothing.
            switch (AdsAnalyticsManager.instance.eRewardedVideoType)
            {
                case eRewardedVideoType.NewWorld:
                {
                    GameAnalytics.NewDesignEvent("RewardedVideo:Create_New_World_Panel:Create_VideoShown");
                    break;
                }
                case eRewardedVideoType.ExtraResources:
                {
                   GameAnalytics.NewDesignEvent("RewardedVideo:Get_Extra_Resources_Panel:GetResources_VideoShown");
                   break;
                }
                case eRewardedVideoType.ResourceOffer:
                {
                    GameAnalytics.NewDesignEvent("RewardedVideo:Resources_Offer_Panel:Resources_VideoShown");
                    break;
                }
                 case eRewardedVideoType.DoubleResource:
                {
                    GameAnalytics.NewDesignEvent("RewardedVideo:Doubel_Resources_Offer_Panel:Resources_VideoShown");
                    break;
                }
                default:
                {
                    break;
                }
            }
        }
        else
        {
             // DoubleResource has no case here, so no panel opens for it when no video is loaded.
             switch (AdsAnalyticsManager.instance.eRewardedVideoType)
            {
                case eRewardedVideoType.NewWorld:
                {
                    MainMenuManager.instance.ShowNoAddPanel(true);
                    GameAnalytics.NewDesignEvent("RewardedVideo:Create_New_World_Panel:No_Video_Available");
                    break;
                }
                case eRewardedVideoType.ExtraResources:
                {
                   GamePlayManager.instance.ShowNoAddPanel(true);
                   GameAnalytics.NewDesignEvent("RewardedVideo:Get_Extra_Resources_Panel:No_Video_Available");
                   break;
                }
                case eRewardedVideoType.ResourceOffer:
                {
                    MainMenuManager.instance.ShowNoAddOfferPanel(true);
                    GameAnalytics.NewDesignEvent("RewardedVideo:Resources_Offer_Panel:No_Video_Available");
                    break;
                }
                default:
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Called by ConsoliAds when a video finishes; the reward follows the type set at that moment,
    /// so changing the type while a video plays changes the reward.
    /// </summary>
    public void CompleteReward()
    {
        Debug.Log("Complete Reward Complete");
        switch (AdsAnalyticsManager.instance.eRewardedVideoType)
        {
            case eRewardedVideoType.NewWorld:
            {
                // Closing the reward panel with false also plays the button sound and sends its
                // closing events before the name panel opens.
                MainMenuManager.instance.ShowNewWorldRewardPanel(false);
                WorldSelectioManager.worldSelectioManager.ChangeWorldNamePanelState(true);
                GameAnalytics.NewDesignEvent("RewardedVideo:Create_New_World_Panel:Create_VideoCompleted");
                break;
            }
            case eRewardedVideoType.ExtraResources:
            {
                ResourceManager.instance.ReweardExtraResources();                
                GameAnalytics.NewDesignEvent("RewardedVideo:Get_Extra_Resources_Panel:GetResources_VideoCompleted");
                break;
            }
            case eRewardedVideoType.ResourceOffer:
            {
                // The resource offer closes back to the main menu before the extra resources are
                // granted.
                MainMenuManager.instance.CloseExitOfferPanel();
                ResourceManager.instance.ReweardExtraResources();
                GameAnalytics.NewDesignEvent("RewardedVideo:Resources_Offer_Panel:Resource_VideoCompleted");
                break;
            }
            case eRewardedVideoType.DoubleResource:
            {
                // This case uses GamePlayManager, so it needs the gameplay scene's manager to
                // exist.
                ResourceManager.instance.DoubleResources();
                GamePlayManager.instance.ShowOfferPanel(false);
                GameAnalytics.NewDesignEvent("RewardedVideo:Doubel_Resources_Offer_Panel:Resources_VideoCompleted");
                break;
            }
            default:
            {
                break;
            }
        }
    }

    

}
