/*
 * Drives the scene through each player job: the intro and panning between positions, word-by-word
 * dialog, picking up and swapping items, combining, seed growth, the day and night cycle, and the
 * pool of sound sources. Each test builds a Scene, moves time forward with Frames.Run, then reads
 * back sprites, transforms, dialog text and the console lines that Play.Sounds captures. The
 * assertions depend on the exact seconds run between them, so changing any timing in the scene
 * means retuning these waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the job list, through the example's scene.
/// </summary>
public class JobTests {
    [Fact]
    public void StartRunsTheIntroThenPlayBeginsAtTheCurrentPosition() {
        Scene scene = new Scene();
        Frames.Run(1f);
        // One second in, the intro has already started speaking.
        Assert.Equal("Monster! Brew me something grand.", scene.DialogText.text.Trim());
        Play.Finish(scene, scene.Dialog.introDialog);
        // The monster waits at x 0 until the intro ends, then walks to x -2 within five seconds
        // and starts the first position's dialog.
        Assert.Equal(0f, scene.MonsterImage.transform.position.x);
        Frames.Run(5f);
        Assert.Equal(-2f, scene.MonsterImage.transform.position.x, 3);
        Assert.Equal("My cauldron. Two things go in.", scene.DialogText.text.Trim());
    }

    [Fact]
    public void ArrowsPanToTheNextPositionAndVisitIt() {
        Scene scene = Play.Started();
        int arrivals = 0;
        scene.Positions[0].OnArrived += () => arrivals++;
        string sounds = Play.Sounds(() => {
            scene.Camera.MoveCameraLeft();
            scene.Camera.MoveCameraRight();
        });
        // Both presses click, but the camera ends one step left at -10, not back at 0, so the
        // right press made during the pan does not move it.
        Assert.Equal(2, sounds.Split("sound: click").Length - 1);
        Assert.True(scene.RightArrow.GetComponent<Animation>().isPlaying);
        Frames.Run(5f);
        Assert.Equal(-10f, scene.Camera.transform.position.x, 3);
        // The monster keeps the same -2 offset from the camera that it had at the first position.
        Assert.Equal(-12f, scene.MonsterImage.transform.position.x, 3);
        // The left arrow hides at the leftmost position; the right arrow stays.
        Assert.False(scene.LeftArrow.activeSelf);
        Assert.True(scene.RightArrow.activeSelf);
        // Counting arrivals shows the garden was visited exactly once.
        Assert.Equal(1, arrivals);
        Assert.Equal("The garden. Seeds grow here.", scene.DialogText.text.Trim());

        Play.Finish(scene, Resources.Load<DialogData>("Dialog/Garden"));
        scene.Camera.MoveCameraRight();
        Frames.Run(5f);
        Assert.Equal(0f, scene.Camera.transform.position.x, 3);
        Assert.True(scene.LeftArrow.activeSelf);
        // Going back to x 0 does not replace the text, because Play.Started already finished that
        // position's dialog.
        Assert.Equal("The garden. Seeds grow here.", scene.DialogText.text.Trim());
    }

    [Fact]
    public void DialogRevealsWordsFollowsTheSpeakerAndEnds() {
        Scene scene = Play.Started();
        scene.Dialog.RunDialog(Resources.Load<DialogData>("Dialog/Success2"));
        Frames.Run(2f);
        // The tail sits near x 215 for this dialog's speaker; after the next lines it moves to
        // about -107.5.
        Assert.InRange(scene.Tail.localPosition.x, 214f, 216f);

        string sounds = Play.Sounds(() => scene.Dialog.RunLines(new[] { "a b c d e f g", "h i j" }));
        // The first word shows at once, with its trailing space.
        Assert.Equal("a ", scene.DialogText.text);
        sounds += Play.Sounds(() => Frames.Run(2f));
        Assert.Equal("a b c d e f g ", scene.DialogText.text);
        // Seven words were revealed over two seconds, with three grunt sounds counted by splitting
        // the captured output.
        Assert.Equal(3, sounds.Split("sound: gr").Length - 1);
        Assert.InRange(scene.Tail.localPosition.x, -108f, -107f);
        // While the dialog runs, the camera tilts to about 10 degrees and the two music tracks
        // together drop to about 0.45 volume.
        Assert.InRange(scene.Camera.transform.localEulerAngles.x, 9.5f, 10.5f);
        Assert.InRange(scene.Audio.musicDay.volume + scene.Audio.musicNight.volume, 0.44f, 0.46f);

        scene.Dialog.NextButtonClicked();
        Assert.Equal("h ", scene.DialogText.text);
        // The first click moves to the next line; the second, made while that line is still
        // revealing, shows it whole, without a trailing space.
        scene.Dialog.NextButtonClicked();
        Frames.Run(0.2f);
        Assert.Equal("h i j", scene.DialogText.text);
        scene.Dialog.NextButtonClicked();
        Frames.Run(4f);
        // Once the dialog closes, the tilt and the music volume settle at new values, checked here
        // only within ranges.
        Assert.InRange(scene.Camera.transform.localEulerAngles.x, 12.5f, 13.3f);
        Assert.InRange(scene.Audio.musicDay.volume + scene.Audio.musicNight.volume, 0.55f, 0.57f);
    }

    [Fact]
    public void ClicksPickUpPlaceAndSwapItems() {
        Scene scene = Play.Started();
        string sounds = Play.Sounds(() => scene.Spots[4].Clicked());
        Assert.Contains("sound: croak", sounds);
        Assert.True(scene.Game.IsHoldingItem);
        Assert.Null(scene.Spots[4].CurrentItem);
        // Holding an item turns every helper on; placing it turns them all off again.
        Assert.All(scene.Helpers, h => Assert.True(h.enabled));

        scene.Spots[0].Clicked();
        Assert.Same(Play.Item("Frog"), scene.Spots[0].CurrentItem);
        Assert.False(scene.Game.IsHoldingItem);
        Assert.All(scene.Helpers, h => Assert.False(h.enabled));

        // Taking the mushroom from spot 5 and clicking the full spot 0 swaps them, so the frog
        // ends up held and spot 0 holds the mushroom.
        scene.Spots[5].Clicked();
        scene.Spots[0].Clicked();
        Assert.Same(Play.Item("Mushroom"), scene.Spots[0].CurrentItem);
        scene.Spots[5].Clicked();
        Assert.Null(scene.Spots[5].CurrentItem);
        scene.Spots[4].Clicked();
        Assert.Same(Play.Item("Frog"), scene.Spots[4].CurrentItem);
    }

    [Fact]
    public void CombineMixesTheIngredientsByTheBestRecipe() {
        Scene scene = Play.Started();
        scene.Spots[0].RecieveItem(Play.Item("Frog"));
        scene.Spots[1].RecieveItem(Play.Item("Mushroom"));
        string sounds = Play.Sounds(() => scene.Combiner.Combine());
        Assert.Contains("sound: bubble", sounds);
        // During a combine the monster shows the Ponder sprite at normal scale.
        Assert.Equal("Ponder", scene.MonsterImage.sprite.name);
        Assert.Equal(1f, scene.MonsterImage.transform.localScale.x);
        // Just over a second later, both inputs are gone and the result is on spot 2.
        Frames.Run(1.1f);
        Assert.Null(scene.Spots[0].CurrentItem);
        Assert.Null(scene.Spots[1].CurrentItem);
        Assert.Same(Play.Item("Potion"), scene.Spots[2].CurrentItem);
        Frames.Run(1f);
        Assert.Equal("A potion! Splendid.", scene.DialogText.text.Trim());
        Assert.Equal("Normal", scene.MonsterImage.sprite.name);
    }

    [Fact]
    public void ASeedGrowsAfterItsGrowTimeInDays() {
        Scene scene = Play.Started();
        // The seed that starts on spot 3 has become a flower within 40 seconds.
        Frames.Run(40f);
        Assert.Same(Play.Item("Flower"), scene.Spots[3].CurrentItem);
    }

    [Fact]
    public void DayTurnsToNightAndTheMusicCrossFadesInStep() {
        Scene scene = new Scene();
        Frames.Run(5f);
        Assert.True(scene.DayNight.IsDay);
        Assert.InRange(RenderSettings.ambientLight.g, 0.94f, 0.96f);
        Assert.True(scene.Audio.musicDay.volume > scene.Audio.musicNight.volume);

        // Zeroing the night track's time shows that the cross-fade lines it up with the day track
        // again.
        scene.Audio.musicNight.time = 0f;
        Frames.Run(6f);
        Assert.False(scene.DayNight.IsDay);
        Assert.Equal(scene.Audio.musicDay.time, scene.Audio.musicNight.time, 2);
        Assert.True(scene.Audio.musicNight.volume > scene.Audio.musicDay.volume);
    }

    [Fact]
    public void SoundsReuseIdleSourcesAndGrowOnlyWhenAllAreBusy() {
        Scene scene = new Scene();
        Frames.Run(2f);
        int sources = Object.FindObjectsOfType<AudioSource>().Length;
        AudioClip longClip = new AudioClip("long", 10f);
        // Long clips fill all but two sources, and the count stays the same, so idle sources are
        // reused.
        for (int i = 0; i < sources - 2; i++) {
            scene.Audio.PlaySound(longClip, Vector3.one);
        }
        Assert.Equal(sources, Object.FindObjectsOfType<AudioSource>().Length);

        // With every source busy, one more clip adds exactly one source, and none of the long
        // clips is taken over.
        scene.Audio.PlaySound(new AudioClip("short"), Vector3.one);
        Assert.Equal(sources + 1, Object.FindObjectsOfType<AudioSource>().Length);
        Assert.Equal(sources - 2, Object.FindObjectsOfType<AudioSource>().Count(s => s.clip == longClip && s.isPlaying));

        // After the short clip ends, its source is idle and plays the click without growing the
        // pool.
        Frames.Run(1.5f);
        Assert.Contains("sound: click", Play.Sounds(() => scene.Audio.PlaySound("click", Vector3.one)));
        Assert.Equal(sources + 1, Object.FindObjectsOfType<AudioSource>().Length);
    }
}
