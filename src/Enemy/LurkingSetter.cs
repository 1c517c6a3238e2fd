using UnityEngine;

namespace App.Enemy {
  public class LurkingSetter : MonoBehaviour {

    // Use this for initialization
    void Start() {
      // Runs in Start, after every Awake, so the Cat is already set up.
      this.GetComponentSafe<Cat>().SetLurking();
    }
  }
}
