/*
 * Cycles the SpriteRenderer on the same object through a sprite sequence at speed frames per
 * second, wrapping at the end. SetSquence restarts from the first sprite and shows it at once,
 * which needs the renderer that Awake fetches. Pause freezes the current sprite until Resume.
 */
using UnityEngine;

namespace App.Animations {
    public class SpriteAnimator : MonoBehaviour {
        public Sprite[] spriteSequence;
        public float speed = 10f;

        private SpriteRenderer spriteRenderer;
        private int frame;
        private float frameProgress;
        private bool paused;

        public void SetSquence(Sprite[] sequence) {
            spriteSequence = sequence;
            frame = 0;
            frameProgress = 0;
            ShowFrame();
        }

        public void Pause() {
            paused = true;
        }

        public void Resume() {
            paused = false;
        }

        private void Awake() {
            spriteRenderer = this.GetComponentSafe<SpriteRenderer>();
        }

        private void Update() {
            if (paused || spriteSequence.Length == 0) {
                return;
            }

            // With speed 10 and a 0.25 s frame, progress gains 2.5, so the loop advances two
            // sprites and keeps 0.5 toward the next; a slow frame skips sprites rather than
            // falling behind.
            frameProgress += Time.deltaTime * speed;
            while (frameProgress >= 1) {
                frameProgress--;
                frame = (frame + 1) % spriteSequence.Length;
            }
            ShowFrame();
        }

        private void ShowFrame() {
            if (spriteSequence.Length > 0) {
                spriteRenderer.sprite = spriteSequence[frame];
            }
        }
    }
}
