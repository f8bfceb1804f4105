/*
 * Runs the scene from console input. After building the scene it advances one 0.02 s frame so
 * every component's Start runs, prints the state, then reads one command a line until input ends.
 * Each accepted command acts on a scene object or runs frames, and is followed by a state line;
 * anything else prints the command list instead.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: loads the scene, runs its frames and passes the player's clicks, typed one a line.
/// </summary>
public static class Program {
    private const string Commands = "commands: left, right, next, click N (spot 0-5), mix, wait S (seconds)";

    public static void Main() {
        // Fixes the decimal point both for parsing "wait 1.5" and for the printed numbers,
        // whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene scene = new Scene();
        Console.WriteLine(Commands);
        Frames.Run(0.02f);
        Print(scene);
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : string.Empty;
            float number = 0f;
            bool hasNumber = words.Length == 2 && float.TryParse(words[1], out number);
            if (command == "left" && words.Length == 1) {
                Arrow(scene.LeftArrow, scene.Camera.MoveCameraLeft);
            } else if (command == "right" && words.Length == 1) {
                Arrow(scene.RightArrow, scene.Camera.MoveCameraRight);
            } else if (command == "next" && words.Length == 1) {
                scene.Dialog.NextButtonClicked();
            } else if (command == "click" && hasNumber && number >= 0 && number < scene.Spots.Length && number == (int)number) {
                scene.Spots[(int)number].Clicked();
            } else if (command == "mix" && words.Length == 1) {
                scene.Combiner.Combine();
            } else if (command == "wait" && hasNumber && number > 0) {
                Frames.Run(number);
            } else {
                Console.WriteLine(Commands);
                // Skips the state line, since nothing changed.
                continue;
            }
            Print(scene);
        }
    }

    /// <summary>
    /// A hidden arrow can't be clicked.
    /// </summary>
    private static void Arrow(GameObject arrow, Action click) {
        if (arrow.activeSelf) {
            click();
        } else {
            Console.WriteLine("  that arrow is hidden");
        }
    }

    private static void Print(Scene scene) {
        string spots = string.Empty;
        for (int i = 0; i < scene.Spots.Length; i++) {
            ItemData item = scene.Spots[i].CurrentItem;
            // An empty spot prints as "-", e.g. " 0:- 1:-".
            spots += " " + i + ":" + (item == null ? "-" : item.ProperName);
        }
        Console.WriteLine("t={0:0.00}s {1} | camera x={2:0.0} monster x={3:0.0} {4} | hand {5} | dialog \"{6}\" | spots{7}",
            Time.realtimeSinceStartup, scene.DayNight.IsDay ? "day" : "night", scene.Camera.transform.position.x,
            scene.MonsterImage.transform.position.x, scene.MonsterImage.sprite.name,
            scene.Game.IsHoldingItem ? "holds an item" : "empty", scene.DialogText.text.Trim(), spots);
    }
}
