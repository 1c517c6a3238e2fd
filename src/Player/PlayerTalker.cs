/*
 * Has the player answer Matovic through the Talker on the same object, with a reply from
 * matovicReplies. A FairIndexRandomizer picks the reply, so the line just spoken is the least
 * likely to come next, and Talking reports whether a line is still running.
 */
using App.Util;
using App.Util.Talking;
using UnityEngine;

namespace App.Player {
    public class PlayerTalker : MonoBehaviour {
        public TalkerItem[] matovicReplies;

        private Talker talker;
        private FairIndexRandomizer replyRandomizer;

        public bool Talking() {
            return talker.Running();
        }

        public void NotifyMatovicTalkDone() {
            talker.Run(matovicReplies[replyRandomizer.GetRandomIndex()]);
        }

        private void Awake() {
            talker = this.GetComponentSafe<Talker>();
            replyRandomizer = new FairIndexRandomizer(matovicReplies.Length);
        }
    }
}
