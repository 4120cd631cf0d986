using UnityEngine;
using UnityEngine.UI;

namespace LorneVex
{
    [DevClassHeader("NPC Health Handler", true, "icon_v2", false, "")]
    public class NPCHealthHandler : DevMonoBehaviour
    {
        [Header("--- Health & Stamina ---")]
        public float maxHealth = 100f;
        public float healthRecovery;

        [HideInInspector]
        public Transform lookAtTarget;
        [Tooltip("Check this if you want Health Bar to lookAt some Target, most prefrebaly Main Camera")]
        public bool useLookAtFeature;

        public GameObject fillBar;

        Vector3 barScale;

        public float currentHealth;

        [HideInInspector]
        public bool isDead = false;



        #region Events
        [HideInInspector]
        public OnReceiveDamage onReceiveDamage = new OnReceiveDamage();

        [HideInInspector]
        public OnDead onDead = new OnDead();
        #endregion

        #region Initialization
        private void OnEnable()
        {
            SetCurrentHealth();
        }

        // Used in OnEnable and from outside
        public void SetCurrentHealth()
        {
            currentHealth = maxHealth;
            // A revived NPC shows its bar again, full.
            fillBar.transform.parent.gameObject.SetActive(true);
            barScale = fillBar.transform.localScale;
            barScale.x = 1;
            fillBar.transform.localScale = barScale;
            isDead = false;
        }

        #endregion

        #region Damage Methods
        public void TakeDamage(DevDamage damage)
        {
            if (isDead) return;
            // Faces from the hit point toward the NPC's vertical axis at the hit's own height, so
            // the hit effect always points horizontally.
            var lookRotation = Quaternion.LookRotation(new Vector3(transform.position.x, damage.hitPosition.y, transform.position.z) - damage.hitPosition);

            // Instantiate HitEffect
            SendMessage("TriggerHitParticle", new DevHittEffectInfo(new Vector3(transform.position.x, damage.hitPosition.y, transform.position.z), lookRotation, damage.attackName), SendMessageOptions.DontRequireReceiver);

            // Health isn't clamped and can go below zero; UpdateDamageUI treats any value of zero
            // or less as death.
            currentHealth -= damage.value;

            // Update UI
            UpdateDamageUI();

            if(damage.sender != null)
            {
                damage.sender.SendMessage("PlayHitSound", SendMessageOptions.DontRequireReceiver);
            }
            // On the killing hit this fires after onDead and OnEnemyDead, not before.
            onReceiveDamage.Invoke(damage);
        }

        private void UpdateDamageUI()
        {
            if (currentHealth > 0)
            {
                // Only x is rewritten, so y and z keep the scale read in SetCurrentHealth.
                // Example: 40 of 100 health gives a bar x of 0.4.
                barScale.x = currentHealth / maxHealth;
            }
            else
            {
                // Set before the death events fire, so a listener calling TakeDamage returns at
                // once.
                isDead = true;
                barScale.x = 0;
                fillBar.transform.parent.gameObject.SetActive(false);
                onDead.Invoke();
                EventHandler.OnEnemyDead.Send();
            }

            fillBar.transform.localScale = barScale;
        }
        #endregion
    }
}
