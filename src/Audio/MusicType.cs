/*
 * Music choices for MusicManager.SetType, where Silence stops the audio.
 */
namespace App.Audio {
    public enum MusicType {
        Silence
    }
}
