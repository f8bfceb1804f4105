/*
 * Builds the whole play scene by hand. Each object is created inactive, its components are added
 * and their private serialized fields are filled by reflection. Only after every reference is in
 * place are the objects activated in creation order, so each Awake sees its fields set; Game is
 * created first and so wakes first. After activation, the three item spots outside the cauldron
 * get their starting items, loaded as assets by path. Constructing a Scene first destroys every
 * object and pending routine of an earlier one.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene that Unity would load, with the fields its scene file sets,
/// and wakes it, Game first. Building a scene unloads the one before.
/// </summary>
public class Scene {
    public readonly Game Game;
    public readonly DayNight DayNight;
    public readonly AudioManager Audio;
    public readonly CameraController Camera;
    public readonly GameObject LeftArrow;
    public readonly GameObject RightArrow;
    public readonly CameraPosition[] Positions = new CameraPosition[3];
    public readonly DialogController Dialog;
    public readonly Text DialogText;
    public readonly Transform Tail;
    public readonly Image MonsterImage;
    public readonly CombinerController Combiner;
    public readonly Image[] Helpers = new Image[2];
    /// <summary>
    /// The combiner's two place spots, its result spot, then the growth, plain and not placeable spots.
    /// </summary>
    public readonly ClickableWorldSpot[] Spots = new ClickableWorldSpot[6];

    /// <summary>
    /// Every object Make created, in creation order, which is the order in which they are
    /// activated.
    /// </summary>
    private readonly List<GameObject> objects = new List<GameObject>();

    public Scene() {
        // Clears the previous scene, so its objects no longer tick and its coroutines never
        // resume.
        Frames.Unload();
        Game = Make("Game", 0f).AddComponent<Game>();

        DayNight = Make("DayNight", 0f).AddComponent<DayNight>();
        DayNight.speed = 0.05f;
        Set(DayNight, "lightTransform", Make("Light", 0f).transform, "colourPer45Degrees", new Color[] {
            new Color(1f, 1f, 0.9f), new Color(1f, 1f, 1f), new Color(1f, 0.95f, 0.85f), new Color(1f, 0.7f, 0.5f),
            new Color(0.3f, 0.3f, 0.5f), new Color(0.1f, 0.1f, 0.3f), new Color(0.2f, 0.2f, 0.4f), new Color(0.8f, 0.6f, 0.6f) });

        Audio = Make("Audio", 0f).AddComponent<AudioManager>();
        Audio.dayNight = DayNight;
        Audio.musicDay = Music("day music");
        Audio.musicNight = Music("night music");
        Audio.clips = new AudioClip[] { new AudioClip("click"), new AudioClip("fanfare") };

        GameObject cam = Make("Main Camera", 0f);
        cam.AddComponent<Camera>();
        Camera = cam.AddComponent<CameraController>();
        LeftArrow = Make("Left arrow", -6f);
        RightArrow = Make("Right arrow", 6f);
        // The third position has no intro dialog; a path with no asset file would also load as
        // null.
        string[] intros = { "Dialog/Garden", "Dialog/Lab", null };
        for (int i = 0; i < Positions.Length; i++) {
            Positions[i] = Make("Position " + i, i * 10f - 10f).AddComponent<CameraPosition>();
            // Camera stops are at x -10, 0 and 10, and each position's character x lies 2 units
            // left of its stop, e.g. -12 for the stop at -10.
            Set(Positions[i], "characterXPosition", i * 10f - 12f, "introDialog", intros[i] == null ? null : Resources.Load<DialogData>(intros[i]));
        }
        // The camera starts at the middle stop, x 0.
        Set(Camera, "clickSound", new AudioClip("click"), "leftArrow", LeftArrow, "rightArrow", RightArrow,
            "leftArrowAnim", LeftArrow.AddComponent<Animation>(), "rightArrowAnim", RightArrow.AddComponent<Animation>(),
            "cameraPositions", new List<CameraPosition>(Positions), "currentPosition", Positions[1]);

        GameObject monster = Make("Monster", 0f);
        MonsterController monsterController = monster.AddComponent<MonsterController>();
        MonsterImage = monster.AddComponent<Image>();
        MonsterImage.sprite = new Sprite("Normal");
        // The image's first sprite doubles as graphics[0], so the Normal graphic is the one shown
        // at the start.
        Set(monsterController, "image", MonsterImage, "graphics", new Sprite[] { MonsterImage.sprite, new Sprite("Ponder"), new Sprite("Sad") });

        GameObject dialog = Make("Dialog", 0f);
        Dialog = dialog.AddComponent<DialogController>();
        DialogText = dialog.AddComponent<Text>();
        Dialog.introDialog = Resources.Load<DialogData>("Dialog/Intro");
        Tail = Make("Tail", 0f).transform;
        Set(Dialog, "monsterVoice", new AudioClip[] { new AudioClip("grunt"), new AudioClip("growl") },
            "kingVoice", new AudioClip[] { new AudioClip("harrumph") }, "clickSound", new AudioClip("click"), "dialog", DialogText,
            "nextButton", dialog.AddComponent<Button>(), "nextButtonAnim", dialog.AddComponent<Animation>(),
            "canvasGroup", dialog.AddComponent<CanvasGroup>(), "tailTransform", Tail, "tailImage", Tail.gameObject.AddComponent<Image>(),
            "tailStraight", new Sprite("Tail straight"), "tailCorner", new Sprite("Tail corner"),
            "monsterTransform", monster.transform, "kingTransform", Make("King", 4f).transform);

        Combiner = Make("Cauldron", 2f).AddComponent<CombinerController>();
        for (int i = 0; i < Helpers.Length; i++) {
            // Helpers sit at x 1.5 and 2.5, over the two cauldron slot spots made below.
            Helpers[i] = Make("Helper " + i, 1.5f + i).AddComponent<Image>();
        }
        Spots[0] = Spot("Cauldron slot 0", 1.5f, false, true);
        Spots[1] = Spot("Cauldron slot 1", 2.5f, false, true);
        Spots[2] = Spot("Cauldron result", 2f, false, true);
        // Only the garden bed allows growth, and only the frog pond is not placeable.
        Spots[3] = Spot("Garden bed", -12f, true, true);
        Spots[4] = Spot("Shelf", 6f, false, true);
        Spots[5] = Spot("Frog pond", 8f, false, false);
        Set(Combiner, "mixSound", new AudioClip("bubble"), "spitSoundSuccess", new AudioClip("pop"), "spitSoundFailure", new AudioClip("fizzle"),
            "placeSpots", new ClickableWorldSpot[] { Spots[0], Spots[1] }, "placementHelpers", Helpers, "resultSpot", Spots[2],
            "anim", Combiner.gameObject.AddComponent<Animation>(), "failDialog", new DialogData[] { Resources.Load<DialogData>("Dialog/Fail") },
            "successDialog", new DialogData[] { Resources.Load<DialogData>("Dialog/Success1"), Resources.Load<DialogData>("Dialog/Success2") },
            "customDialogs", new ItemDialogPair[] { new ItemDialogPair { Item = Resources.Load<ItemData>("Item/Potion"), Dialog = Resources.Load<DialogData>("Dialog/Potion") } },
            "possibleFailItems", new ItemData[] { Resources.Load<ItemData>("Item/Ash") });

        // Game's references are filled last, just before activation, since its Awake subscribes to
        // the day/night component.
        Set(Game, "dayNight", DayNight, "cameraController", Camera, "dialogController", Dialog, "monster", monsterController);
        foreach (GameObject o in objects) {
            // SetActive on a never-active object calls Awake and then OnEnable on each of its
            // components, so by the end of this loop every component has woken.
            o.SetActive(true);
        }
        // Items go in only after activation, so the spots have woken before they receive anything.
        Spots[3].RecieveItem(Resources.Load<ItemData>("Item/Seed"));
        Spots[4].RecieveItem(Resources.Load<ItemData>("Item/Frog"));
        Spots[5].RecieveItem(Resources.Load<ItemData>("Item/Mushroom"));
    }

    /// <summary>
    /// Objects start inactive so AddComponent wakes nothing until the constructor activates them;
    /// only x is set, and y and z stay 0.
    /// </summary>
    private GameObject Make(string name, float x) {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        o.transform.position = Vector3.right * x;
        objects.Add(o);
        return o;
    }

    private AudioSource Music(string name) {
        AudioSource source = Make(name, 0f).AddComponent<AudioSource>();
        source.clip = new AudioClip(name, 90f);
        source.loop = true;
        // Play runs while the object is still inactive, so the music's sound line prints during
        // construction; the clip is 90 s long and loops.
        source.Play();
        return source;
    }

    private ClickableWorldSpot Spot(string name, float x, bool allowGrowth, bool placeable) {
        GameObject o = Make(name, x);
        ClickableWorldSpot spot = o.AddComponent<ClickableWorldSpot>();
        Set(spot, "itemImage", o.AddComponent<Image>(), "allowGrowth", allowGrowth, "placeable", placeable);
        return spot;
    }

    /// <summary>
    /// Sets fields by name and value pairs, as the scene file sets serialized fields.
    /// </summary>
    private static void Set(object target, params object[] pairs) {
        // Reads pairs of field name and value; a name with no matching field on the target's type
        // makes GetField return null, and the SetValue call then throws.
        for (int i = 0; i < pairs.Length; i += 2) {
            target.GetType().GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, pairs[i + 1]);
        }
    }
}
