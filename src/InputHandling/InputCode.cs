/*
 * Game actions read through InputHandler, each mapped to one keyboard key.
 */
namespace App.InputHandling {
    public enum InputCode {
        Left,
        Right,
        Jump,
        Shot,
        Kick
    }
}
