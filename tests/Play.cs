using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scene as the player would.
/// </summary>
internal static class Play {
    /// <summary>
    /// A new scene played through the intro and the middle position's own intro dialog.
    /// </summary>
    public static Scene Started() {
        Scene scene = new Scene();
        Finish(scene, scene.Dialog.introDialog);
        Frames.Run(5f);
        Finish(scene, Resources.Load<DialogData>("Dialog/Lab"));
        return scene;
    }

    public static void Finish(Scene scene, DialogData dialog) {
        foreach (LineData line in dialog.LineDatas) {
            Frames.Run(1f);
            scene.Dialog.NextButtonClicked();
        }
    }

    /// <summary>
    /// What the speakers' stand-in wrote while the action ran.
    /// </summary>
    public static string Sounds(Action action) {
        TextWriter console = Console.Out;
        StringWriter written = new StringWriter();
        Console.SetOut(written);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return written.ToString();
    }

    public static ItemData Item(string name) {
        return Resources.Load<ItemData>("Item/" + name);
    }
}
