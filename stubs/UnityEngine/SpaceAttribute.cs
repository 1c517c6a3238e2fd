// Stand-in for the Unity engine: an inspector gap; it changes nothing here.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute {
    }
}
