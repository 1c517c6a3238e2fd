/*
 * The platforms the game tells apart: web and mobile.
 */
namespace App.Platforms {
    public enum PlatformType {
        Web,
        Mobile
    }
}
