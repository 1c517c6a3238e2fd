/*
 * Activates the panels whose type matches the request, deactivates the rest and keeps the panel it
 * replaced in PreviousPanel. Awake takes an active panel as the current one; if several are
 * active, the last of them wins.
 */
using UnityEngine;

namespace App.Gui {
    public class PanelsManager : MonoBehaviour {
        public Panel[] panels;

        private Panel currentPanel;

        public Panel PreviousPanel {
            get;
            private set;
        }

        public void ShowPanel(PanelType type) {
            foreach (var panel in panels) {
                var show = panel.GetPanelType() == type;
                // Asking again for the type already shown leaves PreviousPanel alone, so it still
                // names the panel shown before.
                if (show && panel != currentPanel) {
                    PreviousPanel = currentPanel;
                    currentPanel = panel;
                }
                panel.gameObject.SetActive(show);
            }
        }

        private void Awake() {
            foreach (var panel in panels) {
                if (panel.gameObject.activeSelf) {
                    currentPanel = panel;
                }
            }
        }
    }
}
