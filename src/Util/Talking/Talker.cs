/*
 * Shows a line of speech in a bubble and plays its voice clip for the line's duration. Run starts
 * the timer, and Done turns true once the duration passes. LateUpdate then hides the bubble and
 * stops the voice, so Running is false from that point on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace App.Util.Talking {
    public class Talker : MonoBehaviour {
        public GameObject bubble;
        public Text bubbleText;
        public Transform[] bubbleAnchors;
        public AudioSource voiceAudioSource;

        private DurationTimer talkTimer = new DurationTimer();

        /// <summary>
        /// A Run while another line is playing replaces the text, clip and timer at once.
        /// </summary>
        public void Run(TalkerItem item) {
            bubbleText.text = item.text;
            bubble.SetActive(true);
            voiceAudioSource.clip = item.clip;
            voiceAudioSource.Play();
            talkTimer.Run(item.duration);
        }

        public bool Running() {
            return talkTimer.Running();
        }

        public bool Done() {
            return talkTimer.Done();
        }

        public void Stop() {
            talkTimer.Stop();
            bubble.SetActive(false);
            voiceAudioSource.Stop();
        }

        /// <summary>
        /// Moves the bubble to the chosen anchor; the index must lie within bubbleAnchors.
        /// </summary>
        public void ChangeIndexOffset(int index) {
            bubble.transform.position = bubbleAnchors[index].position;
        }

        // a line that is done ends with the frame, after the scripts waiting for it have seen it Done
        private void LateUpdate() {
            if (talkTimer.Done()) {
                Stop();
            }
        }
    }
}
