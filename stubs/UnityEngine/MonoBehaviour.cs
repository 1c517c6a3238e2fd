// Stand-in for the Unity engine: the base of the game's scripts, whose messages the frame loop sends.
namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
    }
}
