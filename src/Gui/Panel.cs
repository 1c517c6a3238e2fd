/*
 * Tags a GUI object with the PanelType that PanelsManager matches when it picks which panels to
 * show.
 */
using UnityEngine;

namespace App.Gui {
    public class Panel : MonoBehaviour {
        public PanelType type;

        public PanelType GetPanelType() {
            return type;
        }
    }
}
