// Stand-in for the Unity engine: a sound asset, known by its name.
namespace UnityEngine {
    public class AudioClip : Object {
    }
}
