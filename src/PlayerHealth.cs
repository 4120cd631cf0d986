/*
 * Tracks health and armor amounts directly and mirrors them on two bar images, using the starting
 * amounts as the full-bar totals; armor halves incoming damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public Image healthBar;
    public Image armorBar;
    public float healthAmount;
    public float armorAmount;
    public float totalHealth;
    public float totalArmor;


     public float damageToDone;
     public bool isdead=false;
    // Use this for initialization
    void Start()
    {
        // The initial amounts become the totals, so the bars show fractions of the starting
        // values.
        totalArmor= armorAmount;
        totalHealth = healthAmount;
    }

    public float TakeDamage(float damgeAmount)
    {
        // Once dead, damage is ignored and the current health is returned.
        if (!isdead)
        {
            damageToDone = damgeAmount;
            
            
            // Armor halves each hit: 30 damage with 40 armor takes 15 from armor, leaving 25, and
            // 15 from health.
            if (armorAmount > 0)
            {
                damageToDone = damgeAmount * 0.5f;
                armorAmount -= damageToDone;
                armorAmount = armorAmount > 0 ? armorAmount : 0;

                armorBar.fillAmount = armorAmount / totalArmor;
            }

            if (healthAmount > 0)
            {
                healthAmount -= damageToDone;
                healthAmount = healthAmount > 0 ? healthAmount : 0;
                healthBar.fillAmount = healthAmount / totalHealth;

                // Death is flagged only when clamping brought health to exactly 0.
                if (healthAmount == 0)
                {
                    isdead = true;
                    Debug.Log("Dead");
                }

            }
            return healthAmount;
        }
        else return healthAmount;
    }

    public void stopTimeOnDeath()
    {
        // A time scale of 0 pauses time-scaled updates and physics until something sets it back.
        Time.timeScale = 0;
    }
}
