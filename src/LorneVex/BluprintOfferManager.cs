using UnityEngine;
using UnityEngine.UI;


namespace LorneVex
{
    [DevClassHeader("Bluprint Offer Manager", true, "icon_v2", false, "")]
    public class BluprintOfferManager : DevMonoBehaviour
    {
        public static BluprintOfferManager instance;
        [Tooltip("Enter Time in seconds")]
        public float offerShowTime;
        float offerRepeatTime;
        public GameObject offerbutton;
        public Text counterText;
        public RewardedVideoManger rewardedVideoManger;
        int countDownTime = 10;

        private void Awake()
        {

            MakeSingleton();           
             // The first check comes after offerShowTime seconds, then every three times that.
             // Example: 20 gives checks at 20 s, 80 s and 140 s.
             Invoke("ShowOfferButton", offerShowTime);
             offerRepeatTime = offerShowTime*3f;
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

        public void ShowOfferPanel()
        {
            Debug.Log("Offer Panel Show");
            GamePlayManager.instance.ShowOfferPanel(true);
        }

        void ShowOfferButton()
        {
            Debug.Log("Offer Panel Button Called");
            if (rewardedVideoManger.IsLoaded())
            {
                offerbutton.SetActive(true);

                // Ticks each second starting after one second. The 10-second hide matches the
                // counter start of 10.
                InvokeRepeating("CountDown", 1,1);
                Invoke("HideOfferButton", 10);
            }
            // Rescheduled whether or not an ad was loaded, so the checks keep repeating.
            Invoke("ShowOfferButton", offerRepeatTime);
        }        
             
        public void HideOfferButton()
        {
            offerbutton.SetActive(false);
            // Reset so the next showing counts down from 10 again.
            countDownTime = 10;
            CancelInvoke("CountDown");
        }

        public void DoubleReward()
        {
            AdsAnalyticsManager.instance.eRewardedVideoType = eRewardedVideoType.DoubleResource;
            rewardedVideoManger.Show();
            // The countdown keeps running until the pending HideOfferButton cancels it and resets
            // the counter.
            offerbutton.SetActive(false);
        } 

        void CountDown()
        {
            if(countDownTime > 0)
            {
                countDownTime--;
                counterText.text = countDownTime.ToString();
            }
        }
            
    }
}
