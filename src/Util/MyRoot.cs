using UnityEngine;

namespace App.Util {
    //utility type to get entities that have this
    //component from colliders before destroying them (if possible)
    public class MyRoot : MonoBehaviour {
        /// <summary>
        /// Transform that this object's colliders resolve to as their entity.
        /// </summary>
        public Transform myRoot;
    }
}
