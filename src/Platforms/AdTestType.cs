/*
 * Ad test kinds for the platform code; no values are declared.
 */
namespace App.Platforms {
    public enum AdTestType {
    }
}
