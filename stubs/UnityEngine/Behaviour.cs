// Stand-in for the Unity engine: a component that can be enabled and disabled.
namespace UnityEngine {
    public class Behaviour : Component {
        [SerializeField] private bool isEnabled = true;

        public bool enabled {
            get => isEnabled;
            set {
                if (isEnabled != value) {
                    isEnabled = value;
                    Engine.EnabledChanged(this);
                }
            }
        }
    }
}
