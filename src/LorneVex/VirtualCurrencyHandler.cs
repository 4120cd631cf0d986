using UnityEngine;
namespace LorneVex
{
    public class VirtualCurrencyHandler : DevMonoBehaviour
    {
        string silver = "Silver";
        string gold = "Gold";

        public int PLAYER_CURRENT_SILVER
        {
            // With no saved key, reads return 500 silver or 200 gold. These defaults aren't
            // written until a value is set.
            get { return PlayerPrefs.GetInt(silver,500); }

            set
            { 
                    PlayerPrefs.SetInt(silver, value); 
                    PlayerPrefs.Save();
            }
        }

        public int PLAYER_CURRENT_GOLD
        {
            get { return PlayerPrefs.GetInt(gold, 200); }

            set
            {
                    PlayerPrefs.SetInt(gold, value);
                    PlayerPrefs.Save();
            }
        }
    }
}
