// Stand-ins for the outside services: GameAnalytics (analytics: writes each event to the console),
// ConsoliAds (ads: a plain stand-in that logs placements and fills rewarded videos) and IAPPlugin
// (billing: a plain stand-in that always answers unpaid).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName) { Console.WriteLine("[GameAnalytics] " + eventName); }
	}
}

public enum AdZoneIntegrated { WatchForReward }

public class ConsoliAds : MonoBehaviour
{
	public static ConsoliAds Instance;
	public static event Action onRewardedVideoAdCompletedEvent;

	/// <summary>
	/// Whether a requested rewarded video fills.
	/// </summary>
	public bool rewardedVideoFills = true;
	readonly HashSet<AdZoneIntegrated> loadedZones = new HashSet<AdZoneIntegrated>();

	void Awake() { Instance = this; }

	public void ShowBanner(int placement) { Console.WriteLine("[ConsoliAds] banner at placement " + placement); }
	public void ShowInterstitial(int placement) { Console.WriteLine("[ConsoliAds] interstitial at placement " + placement); }
	public bool IsRewardedVideoAvailable(AdZoneIntegrated zone) { return loadedZones.Contains(zone); }

	public void LoadRewarded(AdZoneIntegrated zone)
	{
		if (rewardedVideoFills)
			loadedZones.Add(zone);
		Console.WriteLine("[ConsoliAds] rewarded video for " + zone + (rewardedVideoFills ? " loaded" : " not filled"));
	}

	public void ShowRewardedVideo(AdZoneIntegrated zone)
	{
		if (!loadedZones.Remove(zone))
		{
			Console.WriteLine("[ConsoliAds] no rewarded video ready for " + zone);
			return;
		}
		Console.WriteLine("[ConsoliAds] rewarded video for " + zone + " watched");
		onRewardedVideoAdCompletedEvent?.Invoke();
	}
}

public static class IAPPlugin
{
	public static void BuyProduct(string productId) { Console.WriteLine("[IAP] " + productId + " not bought"); }
	public static void RestorePurchases() { Console.WriteLine("[IAP] nothing to restore"); }
}
