/*
 * Checks the rules under the jobs: how recipes match and score, which recipe the combiner picks,
 * what it does when there is no recipe or its output spot is taken, how growth counts days, how a
 * long frame passes days and blends the colours, and how sounds pick a clip. Recipe and item
 * checks read loaded assets directly, while scene checks run the game with Frames.Run.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests {
    [Fact]
    public void RecipesMatchEveryRequirementAndScoreItemsAboveTags() {
        RecipeData potion = Resources.Load<RecipeData>("Recipe/Generic/Potion");
        RecipeData soup = Resources.Load<RecipeData>("Recipe/Generic/Soup");
        RecipeData salad = Resources.Load<RecipeData>("Recipe/Cauldron/Salad");
        // Per the test's name, items count for more than tags, giving potion 6 and soup 2.
        Assert.Equal(6, potion.Score);
        Assert.Equal(2, soup.Score);
        Assert.True(potion.DoesArrayContainIngredients(new[] { Play.Item("Mushroom"), Play.Item("Ash"), Play.Item("Frog") }));
        // Two frogs fail, so one item cannot fill two requirements, while extra items in the array
        // do not matter.
        Assert.False(potion.DoesArrayContainIngredients(new[] { Play.Item("Frog"), Play.Item("Frog") }));
        Assert.True(soup.DoesArrayContainIngredients(new[] { Play.Item("Mushroom") }));
        Assert.True(salad.DoesArrayContainIngredients(new[] { Play.Item("Seed"), Play.Item("Flower") }));
        Assert.False(salad.DoesArrayContainIngredients(new[] { Play.Item("Seed") }));
        // Order does not matter, but every requirement must be present.
        Assert.True(salad.DoesArrayContainIngredients(new[] { Play.Item("Flower"), Play.Item("Seed") }));
    }

    [Fact]
    public void TheCombinersOwnRecipeWinsATieWithAGenericOne() {
        Scene scene = Play.Started();
        scene.Spots[0].RecieveItem(Play.Item("Mushroom"));
        scene.Spots[1].RecieveItem(Play.Item("Seed"));
        // Both the cauldron's own salad recipe and a generic recipe fit mushroom and seed; the
        // salad wins the tie.
        scene.Combiner.Combine();
        Frames.Run(2f);
        Assert.Same(Play.Item("Salad"), scene.Spots[2].CurrentItem);
    }

    [Fact]
    public void TheCombinerFailsWithoutARecipeAndWaitsWhenItCannotMix() {
        Scene scene = Play.Started();
        scene.Spots[0].RecieveItem(Play.Item("Potion"));
        // A lone potion has no recipe, so it is left in place.
        scene.Combiner.Combine();
        Frames.Run(2f);
        Assert.Same(Play.Item("Potion"), scene.Spots[0].CurrentItem);

        scene.Spots[1].RecieveItem(Play.Item("Seed"));
        scene.Spots[2].RecieveItem(Play.Item("Frog"));
        // With spot 2 holding the frog, the combine waits and the seed is not used.
        scene.Combiner.Combine();
        Frames.Run(2f);
        Assert.Same(Play.Item("Seed"), scene.Spots[1].CurrentItem);

        scene.Spots[2].ClearItem();
        scene.Combiner.Combine();
        Frames.Run(2f);
        // Once the output spot is free, this mix comes out as ash with a sad reaction.
        Assert.Same(Play.Item("Ash"), scene.Spots[2].CurrentItem);
        Assert.Equal("Sad", scene.MonsterImage.sprite.name);
        Assert.Equal("Ash again?", scene.DialogText.text.Trim());

        scene.Spots[2].ClearItem();
        scene.Spots[0].RecieveItem(Play.Item("Frog"));
        scene.Spots[1].RecieveItem(Play.Item("Mushroom"));
        scene.Combiner.Combine();
        Frames.Run(2f);
        // The output is still empty two seconds later, and the sprite goes back to Normal only two
        // seconds after that.
        Assert.Null(scene.Spots[2].CurrentItem);
        Frames.Run(2f);
        Assert.Equal("Normal", scene.MonsterImage.sprite.name);
    }

    [Fact]
    public void GrowthCountsDaysOnAGrowthSpotFromTheLastPlacing() {
        Scene scene = Play.Started();
        scene.Spots[4].RecieveItem(Play.Item("Seed"));
        Frames.Run(20f);
        // Picking the seed up and placing it back restarts its count, so 20 seconds later it is
        // still a seed.
        scene.Spots[3].Clicked();
        scene.Spots[3].Clicked();
        Frames.Run(20f);
        Assert.Same(Play.Item("Seed"), scene.Spots[3].CurrentItem);
        Frames.Run(20f);
        Assert.Same(Play.Item("Flower"), scene.Spots[3].CurrentItem);
        Frames.Run(40f);
        // A flower stays a flower, and a seed on spot 4 never grows.
        Assert.Same(Play.Item("Flower"), scene.Spots[3].CurrentItem);
        Assert.Same(Play.Item("Seed"), scene.Spots[4].CurrentItem);
    }

    [Fact]
    public void ALongFramePassesEachDayAndTheLastColourBlendsIntoTheFirst() {
        Scene scene = new Scene();
        int days = 0;
        scene.Game.OnDayPassed += () => days++;
        // Running 61 seconds as one frame still counts three separate days.
        Frames.Run(61f, 61f);
        Assert.Equal(3, days);
        Frames.Run(17.75f, 17.75f);
        // At this point in the cycle the ambient colour is a blend near red 0.9 and green 0.8.
        Assert.InRange(RenderSettings.ambientLight.r, 0.89f, 0.91f);
        Assert.InRange(RenderSettings.ambientLight.g, 0.79f, 0.81f);
    }

    [Fact]
    public void SoundsByNameTakeTheFirstMatchingClipAndNoneWithoutOne() {
        Scene scene = new Scene();
        AudioClip first = new AudioClip("ding");
        AudioClip second = new AudioClip("ding");
        scene.Audio.clips = new[] { new AudioClip("dong"), first, second };
        scene.Audio.PlaySound("ding", Vector3.one);
        AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
        // The first "ding" plays and the second is never put on any source.
        Assert.Contains(sources, s => s.clip == first && s.isPlaying);
        Assert.DoesNotContain(sources, s => s.clip == second);
        // An unknown name plays nothing and writes no sound line.
        Assert.Equal(string.Empty, Play.Sounds(() => scene.Audio.PlaySound("bell", Vector3.one)));
    }

    [Fact]
    public void AnItemSoundsByItselfElseByItsFirstTagWithASound() {
        Assert.Equal("chime", Play.Item("Flower").GetAudioClip().name);
        // The mushroom has no sound of its own, so it takes one from its first tag that has one;
        // ash has neither.
        Assert.Equal("rustle", Play.Item("Mushroom").GetAudioClip().name);
        Assert.Null(Play.Item("Ash").GetAudioClip());
    }
}
