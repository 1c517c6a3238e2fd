// Stand-in for the Unity engine: the animator state now playing.
namespace UnityEngine {
    public struct AnimatorStateInfo {
        internal AnimatorStateInfo(int fullPathHash) {
            this.fullPathHash = fullPathHash;
        }

        public int fullPathHash { get; }
    }
}
