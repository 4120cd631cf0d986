/*
 * Caches silver and gold amounts from the inherited stored values and writes each change back,
 * announcing it with EventHandler.OnCurrencyUpdate.
 */
using BayatGames.SaveGamePro;
using UnityEngine;

namespace LorneVex
{
    [DevClassHeader("Virtual Currency Manager")]
    public class VirtualCurrencyManager : VirtualCurrencyHandler
    {
        public static VirtualCurrencyManager instance;

        public int currentSilver;
        public int currentGold;
        // Use this for initialization
        void Start()
        {
            // instance is assigned in Start, so scripts reading it earlier in the same frame may
            // not see this object yet.
            instance = this;
            SetSilverCurrency();
            SetGoldCurrency();
        }

        void SetSilverCurrency()
        {
            currentSilver = PLAYER_CURRENT_SILVER;
        }
        /// <summary>
        /// No bounds are checked; a negative value subtracts.
        /// </summary>
        public void AddSilverCurrency(int value)
        {
            currentSilver += value;
            SaveSilverCurrency();
        }

        public void SubtractSilverCurrency(int value)
        {
            // No lower limit is kept, so subtracting 50 from 30 stores -20.
            currentSilver -= value;
            SaveSilverCurrency();
        }
        void SaveSilverCurrency()
        {
            // The cached value is copied to the inherited stored property first, then listeners
            // are told of the change.
            PLAYER_CURRENT_SILVER = currentSilver;
            EventHandler.OnCurrencyUpdate.Send();
        }

        void SetGoldCurrency()
        {
            currentGold = PLAYER_CURRENT_GOLD;
        }
        public void AddGoldCurrency(int value)
        {
            currentGold += value;
            SaveGoldCurrency();
        }
        public void SubtractGoldCurrency(int value)
        {
            currentGold -= value;
            SaveGoldCurrency();
        }
        void SaveGoldCurrency()
        {
            PLAYER_CURRENT_GOLD = currentGold;
            EventHandler.OnCurrencyUpdate.Send();
        }
    }
}
