/*
 * Tells whether a game action is held, or was pressed this frame, from its keyboard key. When a
 * MobileInput existed in the scene at Awake, the on-screen pad's state counts as well.
 */
using UnityEngine;

namespace App.InputHandling {
    public class InputHandler : MonoBehaviour {
        private MobileInput mobileInput;

        public bool Pressed(InputCode code) {
            return Input.GetKey(Key(code)) || (mobileInput != null && mobileInput.Pressed(code));
        }

        public bool PressedDown(InputCode code) {
            return Input.GetKeyDown(Key(code)) || (mobileInput != null && mobileInput.PressedDown(code));
        }

        private void Awake() {
            // Passing false makes a missing pad give null instead of throwing, and Pressed and
            // PressedDown check for that null.
            mobileInput = ServiceLocator.Get<MobileInput>(false);
        }

        /// <summary>
        /// The left and right arrows, Space for Jump and X for Shot; Kick and any other value fall
        /// through to Z.
        /// </summary>
        public static KeyCode Key(InputCode code) {
            switch (code) {
                case InputCode.Left:
                    return KeyCode.LeftArrow;
                case InputCode.Right:
                    return KeyCode.RightArrow;
                case InputCode.Jump:
                    return KeyCode.Space;
                case InputCode.Shot:
                    return KeyCode.X;
                default:
                    return KeyCode.Z;
            }
        }
    }
}
