// Stand-in for the Unity engine: marks a private field that the scene sets.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }
}
