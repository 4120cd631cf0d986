using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
    public class VirtualCurrencyLoader : VirtualCurrencyHandler
    {
        public eVirtualCurrencyType virtualCurrencyType;

        private void OnEnable()
        {
            // The event is static, so this subscription is paired with the removal in OnDisable.
            EventHandler.OnCurrencyUpdate.AddListener(UpdateVirtualCurrency);
        }
        
        private void OnDisable()
        {
            EventHandler.OnCurrencyUpdate.RemoveListener(UpdateVirtualCurrency);
        }

        /// <summary>
        /// Awake runs before the first OnEnable, so the display refreshes once before any update is
        /// sent.
        /// </summary>
        void Awake()
        {
            UpdateVirtualCurrency();
        }

        public void UpdateVirtualCurrency()
        {
            switch (virtualCurrencyType)
            {
                case eVirtualCurrencyType.Silver:
                    GetComponent<Text>().text = PLAYER_CURRENT_SILVER.ToString();
                    break;
                case eVirtualCurrencyType.Gold:
                    GetComponent<Text>().text = PLAYER_CURRENT_GOLD.ToString();
                    break;
            }
        }
    }
}
