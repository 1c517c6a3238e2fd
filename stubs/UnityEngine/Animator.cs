// Stand-in for the Unity engine: an animator's parameters and current state. The state machine is scene
// data, not written: the host sets the state with Play.
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Behaviour {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        private string state = "";

        public static int StringToHash(string name) {
            var hash = unchecked((int)2166136261);
            foreach (var c in name) {
                hash = unchecked((hash ^ c) * 16777619);
            }
            return hash;
        }

        public void SetBool(string name, bool value) {
            parameters[name] = value;
        }

        public bool GetBool(string name) {
            return parameters.TryGetValue(name, out var value) && value;
        }

        public void SetTrigger(string name) {
            parameters[name] = true;
        }

        public void Play(string stateName) {
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo(StringToHash(state));
        }
    }
}
