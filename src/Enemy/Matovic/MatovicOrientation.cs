/*
 * Three facings for Matovic: left, front and right.
 */
namespace App.Enemy.Matovic {
    public enum MatovicOrientation {
        Left,
        Front,
        Right
    }
}
