/*
 * Stops the AudioSource on the same object when asked for Silence; any other value leaves playback
 * as it is.
 */
using UnityEngine;

namespace App.Audio {
    public class MusicManager : MonoBehaviour {
        private AudioSource audioSource;

        public void SetType(MusicType type) {
            if (type == MusicType.Silence) {
                audioSource.Stop();
            }
        }

        private void Awake() {
            audioSource = this.GetComponentSafe<AudioSource>();
        }
    }
}
