/*
 * Makes the character talk when the player comes near. It tracks whether the player has been
 * noticed, using separate notice and lose distances for each side, and while the player is noticed
 * it alternates talker lines with silent pauses. A line starts at once on notice if nothing is
 * playing. After that, each finished line starts a pause, and when the pause is done the next line
 * is chosen: from talkerIndexDebug when it is above -1, otherwise from the FairIndexRandomizer.
 */
using App.Player;
using App.Util;
using App.Util.Talking;
using UnityEngine;

namespace App.Enemy.Danko
{
    public class DankoController : MonoBehaviour
    {
        private Health health;
        private Talker talker;
        private Transform player;
        private Grounder playerGrounder;
        private FairIndexRandomizer indexRandomizer;

        public DankoDistances leftDistances;
        public DankoDistances rightDistances;
        public TalkerItem[] talkerItems;
        private bool playerNotified;
        public float minTalkPause = 1.0f;
        public float maxTalkPause = 2.0f;
        public float extraTalkPause = 3.0f;

        private DurationTimer silenceTimer = new DurationTimer(false);
        public int talkerIndexDebug = -1;

        private void Awake() {
            health = this.GetComponentSafe<Health>();
            talker = this.GetComponentSafe<Talker>();
            player = ServiceLocator.GetGameObject("Player").transform;
            playerGrounder = player.GetComponentInChildrenSafe<Grounder>();
            indexRandomizer = new FairIndexRandomizer(talkerItems.Length);
        }

        private void Update() {
            if (health.Dead()) return;

            var diff = player.position - transform.position;
            var dist = diff.magnitude;
            var leftOrientation = diff.x < 0;
            var distances = leftOrientation ? leftDistances : rightDistances;

            if (playerNotified)
            {
                // The two thresholds give hysteresis: with notify 5 and lost 8, the player is
                // noticed inside 5 and only forgotten beyond 8.
                if (dist > distances.lostDistance) playerNotified = false;
            } else
            {
                if (dist < distances.notifyDistance)
                {
                    playerNotified = true;

                    if (!talker.Running()) {
                        silenceTimer.Stop();
                        if (talkerIndexDebug > -1)
                        {
                            talker.Run(talkerItems[talkerIndexDebug]);
                        }
                        else
                        {
                            talker.Run(talkerItems[indexRandomizer.GetRandomIndex()]);
                        }
                    }
                }
            }

            if (!playerNotified) return;

            // A pause of length extraTalkPause is recognised by its target duration. Once the
            // player's grounder reports a Ship, that long pause is cut short with FakeDone(1.0f).
            if (playerGrounder.Ship != null && silenceTimer.Running() && silenceTimer.GetTargetDuration() == extraTalkPause)
            {
                silenceTimer.FakeDone(1.0f);
            }

            if (!talker.Running() && silenceTimer.Done())
            {
                silenceTimer.Stop();
                if (talkerIndexDebug > -1)
                {
                    talker.Run(talkerItems[talkerIndexDebug]);
                }
                else
                {
                    talker.Run(talkerItems[indexRandomizer.GetRandomIndex()]);
                }
            } else if (!talker.Running() && !silenceTimer.Running()) {
                // With no Ship on the player's grounder the pause is the long extraTalkPause;
                // otherwise it is a random time between minTalkPause and maxTalkPause.
                var pause = playerGrounder.Ship == null ? extraTalkPause : Random.Range(minTalkPause, maxTalkPause);
                silenceTimer.Run(pause);
            }
        }
    }

    [System.Serializable]
    public class DankoDistances
    {
        public float notifyDistance;
        public float lostDistance;
    }
}
