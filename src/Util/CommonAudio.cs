/*
 * Plays shared clips, such as collecting and spending money, as one-shots on this object's
 * AudioSource, so overlapping sounds don't cut each other off.
 */
using App;
using UnityEngine;

namespace Assets.Scripts.App.Util {
    public class CommonAudio : MonoBehaviour {
        public AudioClip collectMoneyClip;
        public AudioClip spendMoneyClip;

        private AudioSource audioSource;

        public void Play(AudioClip clip) {
            audioSource.PlayOneShot(clip);
        }

        private void Awake() {
            audioSource = this.GetComponentSafe<AudioSource>();
        }
    }
}
