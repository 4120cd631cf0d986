/*
 * Keeps one persistent manager that other scripts reach through the static instance for ads, the
 * remove-ads flag, store links and the feedback mail. Awake registers the singleton and then calls
 * AssignStoreCredentials, which picks the more-apps link and feedback address from the Inspector's
 * platform and store choices. GetRateLink builds the rate link on demand from the bundle
 * identifier. The ad methods pass fixed indices to the ConsoliAds banner and interstitial calls.
 * SendEmail opens a prefilled mail draft addressed to whatever AssignStoreCredentials chose.
 */
using System;
using UnityEngine;

namespace LorneVex
{
    [DevClassHeader("Ads Analytics Manager",true,"icon_v2")]
    public class AdsAnalyticsManager : DevMonoBehaviour {

        #region PROPERTIES
        /// <summary>
        /// Selects the branch taken in both AssignStoreCredentials and GetRateLink; credentials are
        /// read from it only at Awake, so a runtime change needs AssignStoreCredentials called
        /// again.
        /// </summary>
        [DevEditorToolbar("Store Settings")]
        public StorePlatform storePlatform;                                                             //Store Platform Name

        /// <summary>
        /// Only consulted on the Android and iOS branches; the Amazon branch ignores it.
        /// </summary>
        public StoreName storeName;                                                                     //Store Name

        /// <summary>
        /// Written at runtime by callers, e.g. GamePlayManager.GetExtraResources sets
        /// ExtraResources just before showing a rewarded video; hidden from the Inspector.
        /// </summary>
        [HideInInspector]
		public eRewardedVideoType eRewardedVideoType;

        public string gameName;                                                                         //Game Name

        /// <summary>
        /// Appended to the Amazon more-apps link and to every rate link, so an empty value yields
        /// links with no app id.
        /// </summary>
        public string bundleIdentifier;                                                                 //Bundle Identifier

        /// <summary>
        /// Product key that GamePlayManager.BuyItem hands to IAPPlugin.BuyProduct.
        /// </summary>
        public string removeAdsInAppKey;                                                                //Remove Add InApp Key

        /// <summary>
        /// Filled by AssignStoreCredentials; stays null when the platform and store pair has no
        /// matching case, e.g. iOS with GU.
        /// </summary>
        private string MORE_APPS_URL;                                       //More Apps Link

        private string RATE_US_LINK;                                       //Rate Us Link

        /// <summary>
        /// Empty for DTS and left untouched by the Amazon branch, in which case the mailto in
        /// SendEmail has no recipient.
        /// </summary>
        private string FEEDBACK_EMAIL;                                                                   //Feedback Mail Address

        /// <summary>
        /// Bound by the first manager to wake, so calls through it fail until some Awake has run.
        /// </summary>
        public static AdsAnalyticsManager instance;


        #endregion

        #region StartUp Methods

        private void Awake() {

            //Make Singleton Instance
            MakeSingleton();

            // Runs after registration so the links exist before any caller asks; the returned link
            // is not needed here.
            AssignStoreCredentials();
        }

        //Make Singleton Instance
        private void MakeSingleton() {
            if (instance == null) {
                instance = this;
            }
            else if (instance != this) {
                Destroy(gameObject);
            }

            //Make Persistant
            this.transform.parent = null;
            // Detaching first matters because DontDestroyOnLoad only acts on root objects; this
            // keeps the manager alive across scene loads such as the gameplay-to-main-menu switch.
            DontDestroyOnLoad(this.gameObject);

            gameObject.name = "[MANAGER]- ADS_ANALYTICS_MANAGER";
        }

        #endregion
        #region ADS & ANALYTICS METHODS


        public void LoadMainMenuAds() {
		
			// Banner uses index 0; the interstitial methods below each pass their own fixed index:
			// 0 main menu, 1 selection, 2 gameplay, 3 app exit.
			ConsoliAds.Instance.ShowBanner(0);

        }
		
        public void LoadGamePlayAds() {

		
        }

        public void ShowMainMenuAd() {

            ConsoliAds.Instance.ShowInterstitial(0);
        }

        public void ShowAppExitAd() {

 

            ConsoliAds.Instance.ShowInterstitial(3);

        }

        public void ShowSelectionSceneAd() {

            ConsoliAds.Instance.ShowInterstitial(1);
        }

        public void ShowGamePlayAd() {

            ConsoliAds.Instance.ShowInterstitial(2);
        }
        #endregion

        #region IN APP METHODS

        /// <summary>
        /// GetInt returns 0 for a missing key, so a fresh install reports false and only a stored 1
        /// counts; GamePlayManager.Awake reads the same key to hide its remove-ads button.
        /// </summary>
        public bool IsInAppPurchased() {

            if (PlayerPrefs.GetInt("RemoveAds") == 1) {

                return true;
            }

            return false;
        }

        #endregion

        #region SOCIAL NETWORKING METHODS

        /// <summary>
        /// Returns the value cached by AssignStoreCredentials without recomputing it.
        /// </summary>
        public string GetMoreAppsLink() {

            return MORE_APPS_URL;
        }

        //Assign Store Credentails
        public string AssignStoreCredentials() {       

            if (storePlatform == StorePlatform.Android) {

                switch (storeName)
                {
                    case StoreName.DSS:
                        MORE_APPS_URL = "market://search?q=pub:Studio+One";
                        FEEDBACK_EMAIL = "support@studio-one.example";
                        break;
                    case StoreName.DTS:
                        MORE_APPS_URL = "market://search?q=pub:Studio+Two";
                        FEEDBACK_EMAIL = string.Empty;
                        break;
                    case StoreName.GU:
                        MORE_APPS_URL = "https://play.google.com/store/apps/dev?id=0000000000000000003";
                        FEEDBACK_EMAIL = "feedback@studio-three.example";
                        break;
                    case StoreName.KICK:
                        MORE_APPS_URL = "market://search?q=pub:Studio+Four";
                        FEEDBACK_EMAIL = "support@studio-four.example";
                        break;
                    case StoreName.VNG:
                        MORE_APPS_URL = "https://play.google.com/store/apps/dev?id=0000000000000000005";
                        FEEDBACK_EMAIL = "contact@studio-five.example";
                        break;
                    case StoreName.GSS:
                        MORE_APPS_URL = "https://play.google.com/store/apps/dev?id=0000000000000000006";
                        FEEDBACK_EMAIL = "contact@studio-six.example";
                        break;

                    default:
                        break;
                }
            }
            else if (storePlatform == StorePlatform.IOS) {

                switch (storeName)
                {
                    case StoreName.DSS:
                        MORE_APPS_URL = "https://itunes.apple.com/us/developer/studio-one/id0000000001";
                        FEEDBACK_EMAIL = "support@studio-one.example";
                        break;
                    case StoreName.DTS:
                        MORE_APPS_URL = "https://itunes.apple.com/artist/studio-two/id0000000002?mt=8";
                        FEEDBACK_EMAIL = string.Empty;
                        break;
                    case StoreName.KICK:
                        MORE_APPS_URL = "https://itunes.apple.com/artist/studio-four/id0000000004?mt=8";
                        FEEDBACK_EMAIL = "support@studio-four.example";
                        break;
                    default:
                        break;
                }
            }
            else if (storePlatform == StorePlatform.Amazone) {

                MORE_APPS_URL = "amzn://apps/android?p=" + bundleIdentifier + "&showAll=1";
            }

            return MORE_APPS_URL;
        }

        //get rate link as per device store
        public string GetRateLink() {



            // Rebuilds the link on every call and caches it in RATE_US_LINK; a platform with no
            // case returns the previous value, or null if none was built.
            switch (storePlatform) {

                case StorePlatform.Android:

                    // Example: "com.a.b" gives ".../details?id=com.a.b&hl=en".
                    RATE_US_LINK = "https://play.google.com/store/apps/details?id=" + bundleIdentifier + "&hl=en";

                    break;
                case StorePlatform.IOS:

                    RATE_US_LINK = "https://play.google.com/store/apps/details?id=" + bundleIdentifier + "&hl=en";

                    break;
                case StorePlatform.Amazone:

                    RATE_US_LINK = "amzn://apps/android?p=" + bundleIdentifier;

                    break;
            }

            return RATE_US_LINK;
        }

        //senAnEmail
        public void SendEmail() {

            // Subject and body are escaped separately so their spaces, slashes and newlines can't
            // break the mailto query; the address itself goes in raw.
            string subject = MyEscapeURL("FEEDBACK/SUGGESTION -" + gameName);

            // Device model and OS from SystemInfo are appended below a separator line, after blank
            // lines left for the player's text.
            string body = MyEscapeURL("Please Enter your message here" + "\n" + "\n" + "\n" + "\n" + "________" +
                "\n" + "\n" + "Please Do Not Modify This\n\n"
                + "Model: " + SystemInfo.deviceModel + "\n" + "\n" + "OS: " + SystemInfo.operatingSystem + "\n" +"\n"+ "________");

            // Only hands the mailto to the OS; the draft opens in the device's mail app, nothing
            // is sent from here and the result is not checked.
            Application.OpenURL("mailto:" + FEEDBACK_EMAIL + "?subject=" + subject + "&body=" + body);

        }


        private string MyEscapeURL(string url) {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        #endregion
    }
}
