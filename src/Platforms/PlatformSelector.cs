/*
 * ScriptableObject asset holding the chosen platform and ad test mode.
 */
using UnityEngine;

namespace App.Platforms {
    public class PlatformSelector : ScriptableObject {
        public PlatformType platform;
        public AdTestType adTest;
    }
}
