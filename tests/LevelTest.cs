using System;
using App.Util;
using App.Util.Talking;
using UnityEngine;

// The scene and Time are static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the example's level, built anew before its first frame.
public abstract class LevelTest {
    /// <summary>
    /// Field initialisers run in declaration order, so the level is reset and built before the cat
    /// is looked up. Swapping these two fields would search the scene before it is built.
    /// </summary>
    protected readonly GameObject player = BuildLevel();
    protected readonly GameObject cat = GameObject.FindWithTag("Cat");

    private static GameObject BuildLevel() {
        Engine.Reset();
        return Program.BuildLevel();
    }

    protected Health PlayerHealth => player.GetComponent<Health>();

    protected static void Wait(float seconds) {
        // Whole frames, rounded up. The 0.001 keeps float error from adding a frame: a quotient
        // meant as 5 but computed as 5.0000001 still holds 5 frames, not 6.
        Program.Hold(null, (int)Math.Ceiling(seconds / Engine.FrameSeconds - 0.001));
    }

    // runs frames until the condition holds, failing after maxSeconds
    protected static void WaitUntil(Func<bool> condition, float maxSeconds = 10) {
        for (var frames = 0; !condition(); frames++) {
            // The condition is checked before any frame runs, so one already true costs no frames.
            // The limit counts frames: maxSeconds / Engine.FrameSeconds.
            Xunit.Assert.True(frames < maxSeconds / Engine.FrameSeconds, "timed out");
            Engine.Frame();
        }
    }

    protected static void Press(KeyCode key) {
        Program.Hold(key, 1);
    }

    protected static void Place(GameObject gameObject, float x, float y = 0.5f) {
        gameObject.transform.position = new Vector3(x, y);
    }

    // the text in the speech bubble, or null where none shows
    protected static string Said(GameObject speaker) {
        var talker = speaker.GetComponent<Talker>();
        return talker.bubble.activeSelf ? talker.bubbleText.text : null;
    }

    // an object standing at x with a Health and a Talker
    protected static GameObject Speaker(string name, float x) {
        var speaker = Program.Make(name, new Vector3(x, 0.5f));
        speaker.AddComponent<Health>();
        Program.AddTalker(speaker);
        return speaker;
    }
}
