/*
 * Runs the boss's death sequence. It listens for the Health component's OnDie event and then
 * starts the death animation and sound, a permanent camera shake and silent music, and hits every
 * object registered as "Cat". Update then works through two timers in order: it ends the shake
 * after shakeDuration, and after a further outroDelay it shows the loading GUI and loads the
 * "Outro" scene. With the defaults the scene changes about 11 seconds after death.
 */
using App.Animations;
using App.Audio;
using App.Camera;
using App.Player;
using App.Util;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace App.Enemy.Boss
{
    public class BossDeathManager : MonoBehaviour
    {
        public int decreaseLayerAmount;
        public AudioClip deathClip;
        public GameObject loadingGui;
        private Animator animator;
        private AudioSource audioSource;
        private Health health;
        private HealthDamageInteraction damageInteraction;
        private CameraShakeBehaviour cameraShake;
        private MusicManager musicManager;
        public float cameraShakeAmount = 0.8f;
        public float shakeDuration = 6.0f;
        public float outroDelay = 5.0f;
        private DurationTimer shakeTimer = new DurationTimer(false);
        private DurationTimer outroTimer = new DurationTimer(false);

        /// <summary>
        /// Lowers the sorting order of every sprite renderer listed on the HealthDamageInteraction
        /// by decreaseLayerAmount, so repeated calls keep pushing the sprites further back.
        /// </summary>
        public void MoveToBackground()
        {
            foreach (var item in damageInteraction.spriteRenderers)
            {
                item.sortingOrder -= decreaseLayerAmount;
            }
        }

        private void Awake()
        {
            animator = this.GetComponentSafe<Animator>();
            audioSource = this.GetComponentSafe<AudioSource>();
            health = this.GetComponentSafe<Health>();
            damageInteraction = this.GetComponentSafe<HealthDamageInteraction>();
            cameraShake = ServiceLocator.Get<CameraShakeBehaviour>();
            musicManager = ServiceLocator.Get<MusicManager>();
            health.OnDie += OnDie;
        }

        private void OnDestroy()
        {
            health.OnDie -= OnDie;
        }

        private void Update()
        {
            // The outro timer is only started here, after the shake has ended, so the two delays
            // add up rather than run side by side.
            if (shakeTimer.Done())
            {
                shakeTimer.Stop();
                cameraShake.permanentShake = false;
                outroTimer.Run(outroDelay);
            }

            if (outroTimer.Done())
            {
                outroTimer.Stop();
                loadingGui.SetActive(true);
                SceneManager.LoadScene("Outro");
            }
        }

        private void OnDie()
        {
            animator.SetTrigger("Die");
            // Stops whatever the source is playing first, so the death clip is heard on its own.
            audioSource.Stop();
            audioSource.PlayOneShot(deathClip);
            cameraShake.shake = cameraShakeAmount;
            cameraShake.permanentShake = true;
            shakeTimer.Run(shakeDuration);
            musicManager.SetType(MusicType.Silence);
            foreach (var cat in ServiceLocator.GetGameObjects("Cat"))
            {
                // Each cat takes 1.0 laser damage, the same amount the Laser deals to cats.
                cat.GetComponentSafe<HitHandler>().HandleHit(1.0f, HitType.Laser, true);
            }
        }
    }
}
