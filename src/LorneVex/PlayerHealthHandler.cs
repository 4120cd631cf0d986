/*
 * Holds the player's health and armor, deriving both from the fill of two UI images and writing
 * each change back to them, so the bars act as the stored state. OnEnable registers the static
 * instance and rebuilds the values from the images. TakeDamage with a DevDamage first sends a
 * hit-particle message, then applies the numeric overload, checks for death and asks the attacker
 * to play its hit sound. Reaching zero health, or touching an object whose tag contains Water,
 * sends EventHandler.OnLevelFail.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorneVex {
    [DevClassHeader("Player Health Handler")]
    public class PlayerHealthHandler : DevMonoBehaviour
    {
        [Header("--- Health & Stamina ---")]
        [Range(1, 100)]public float maxHealth = 100;
        [Range(1, 70)] public float maxArmor = 70;

        public Image playerHealthImage;
        public Image playerArmorImage;

        public float currentHealth;
        public float currentArmor;

        [HideInInspector] public bool isDead;
        public static PlayerHealthHandler instance;
        private float damageValue;

        void OnEnable()
        {
            instance = this;
            SetCurrentHealth();
        }

        public void SetCurrentHealth()
        {
            // Values come from the image fill: a health fill of 0.5 with maxHealth 100 gives 50.
            currentHealth = playerHealthImage.fillAmount * maxHealth;
            currentArmor = playerArmorImage.fillAmount * maxArmor;
            isDead = false;
        }

        public void ReviveHealth()
        {
            // Filling both images first makes SetCurrentHealth restore the full maxHealth and
            // maxArmor.
            playerHealthImage.fillAmount = 1;
            playerArmorImage.fillAmount = 1;
            SetCurrentHealth();
        }

        public void TakeDamage(DevDamage damage, bool hitReaction)
        {
            // Once dead, hits are ignored until SetCurrentHealth or ReviveHealth clears isDead.
            if (isDead)
                return;

            //Instance HitEffect
            Quaternion rotation = Quaternion.LookRotation(
                new Vector3(transform.position.x, damage.hitPosition.y, transform.position.z) - damage.hitPosition);
            // The effect point is the player's x and z at the hit height, and the rotation faces
            // from the hit position toward it; DontRequireReceiver makes a receiver optional.
            SendMessage("TriggerHitParticle", new DevHittEffectInfo(
                                                new Vector3(transform.position.x, damage.hitPosition.y, transform.position.z) ,
                                                rotation, damage.attackName, null), SendMessageOptions.DontRequireReceiver);

            currentHealth = TakeDamage(damage.value);

            UpdateDamageUI();

            if (damage.sender != null)
                damage.sender.SendMessage("PlayHitSound", SendMessageOptions.DontRequireReceiver);


        }

        public float TakeDamage(float damgeAmount)
        {
            damageValue = damgeAmount;

            // While any armor remains, damage is halved and that half comes off both armor and
            // health: 20 damage with 10 armor leaves armor 0 and takes health from 100 to 90.
            if (currentArmor > 0)
            {
                damageValue = damgeAmount * 0.5f;
                currentArmor -= damageValue;
                currentArmor = currentArmor > 0 ? currentArmor : 0;

                playerArmorImage.fillAmount = currentArmor / maxArmor;
            }

            // Health is clamped at 0 and the bar shows its ratio to maxHealth.
            if (currentHealth > 0)
            {
                currentHealth -= damageValue;
                currentHealth = currentHealth > 0 ? currentHealth : 0;
                playerHealthImage.fillAmount = currentHealth / maxHealth;
            }

            return currentHealth;
        }

        void UpdateDamageUI()
        {
            // Only this path sets isDead; calling the float overload alone updates the bars but
            // never fails the level.
            if (currentHealth <= 0)
            {
                isDead = true;
                playerHealthImage.fillAmount = 0;
                EventHandler.OnLevelFail.Send();
            }
        }

        void OnCollisionEnter(Collision col)
        {
            // The tag is matched by substring, so any tag containing Water fails the level,
            // without checking isDead.
            if (col.gameObject.tag.Contains("Water"))
            {              
                EventHandler.OnLevelFail.Send();
            }
        }
    }

}
