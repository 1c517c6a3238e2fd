/*
 * One line of speech: its text, its voice clip and its seconds on screen, 2 by default.
 */
using UnityEngine;

namespace App.Util.Talking {
    public class TalkerItem : ScriptableObject {
        public string text;
        public AudioClip clip;
        public float duration = 2f;
    }
}
