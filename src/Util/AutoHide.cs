using App.Gui;

namespace App.Util {
    // hides its object hideDelay seconds after it is enabled, as a checkpoint text does
    public class AutoHide : CheckpointText {
    }
}
