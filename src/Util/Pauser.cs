/*
 * Pauses by nearly freezing time and showing the pause panel; Resume restores normal time and
 * shows the panel that was open before it again.
 */
using App.Gui;
using UnityEngine;

namespace App.Util {
    public class Pauser : MonoBehaviour {
        private PanelsManager panelsManager;

        public void Pause() {
            Time.timeScale = 0.00001f;
            panelsManager.ShowPanel(PanelType.Pause);
        }

        public void Resume() {
            Time.timeScale = 1f;
            panelsManager.ShowPanel(panelsManager.PreviousPanel.GetPanelType());
        }

        void Awake() {
            panelsManager = ServiceLocator.Get<PanelsManager>(true);
        }
    }
}
