// Stand-in for the Unity engine: a sound source that keeps its clip and whether it plays; no sound is made.
namespace UnityEngine {
    public class AudioSource : Behaviour {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip) {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }
}
