/*
 * Keeps two sets of pad actions: those held now and those pressed down this frame. Press adds to
 * the down set only when the action was not already held, so a second press without a release
 * gives no new PressedDown. LateUpdate clears the down set after the frame's scripts have read it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.InputHandling {
    // the on-screen pad: its buttons' press and release events call Press and Release with their InputCode
    public class MobileInput : MonoBehaviour {
        private readonly HashSet<InputCode> pressed = new HashSet<InputCode>();
        private readonly HashSet<InputCode> pressedDown = new HashSet<InputCode>();

        /// <summary>
        /// The int lets a button event pass the InputCode's number; Press(1) marks Right.
        /// </summary>
        public void Press(int code) {
            if (pressed.Add((InputCode)code)) {
                pressedDown.Add((InputCode)code);
            }
        }

        public void Release(int code) {
            pressed.Remove((InputCode)code);
        }

        public bool Pressed(InputCode code) {
            return pressed.Contains(code);
        }

        public bool PressedDown(InputCode code) {
            return pressedDown.Contains(code);
        }

        private void LateUpdate() {
            pressedDown.Clear();
        }
    }
}
