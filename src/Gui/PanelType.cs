/*
 * Panel kinds that PanelsManager.ShowPanel matches against Panel.type.
 */
namespace App.Gui {
    public enum PanelType {
        Game,
        Pause
    }
}
