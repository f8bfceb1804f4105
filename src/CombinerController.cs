/*
 * Turns the items on a set of place spots into one result item. Awake gathers recipes from
 * Resources. Combine checks that the machine is idle, the result spot is empty and enough spots
 * are filled, then starts CombineInternal. That coroutine picks the highest-scoring matching
 * recipe, clears the inputs after a delay, and puts the recipe result or a random fail item on the
 * result spot, with sound, monster graphics and a dialog. Placement helper images show while the
 * hand holds an item and hide when it is put down. The busy flag covers the whole coroutine, so
 * Combine calls during it are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Links a result item to the dialog run when that item is made, in place of a random success
/// dialog.
/// </summary>
[System.Serializable]
public class ItemDialogPair {
    public ItemData Item;
    public DialogData Dialog;
}

public class CombinerController : MonoBehaviour {

    [SerializeField]
    private AudioClip mixSound;
    [SerializeField]
    private AudioClip spitSoundSuccess;
    [SerializeField]
    private AudioClip spitSoundFailure;
    [SerializeField]
    private int minimumIngredientsToCombine = 2;
    [SerializeField]
    private float secsBeforeDoingSwap = 1f;
    [SerializeField]
    private ClickableWorldSpot[] placeSpots;
    [SerializeField]
    private Image[] placementHelpers;
    [SerializeField]
    private ClickableWorldSpot resultSpot;
    private RecipeData[] recipes;
    [SerializeField]
    private Animation anim;
    [SerializeField]
    private DialogData[] failDialog;
    [SerializeField]
    private DialogData[] successDialog;
    [SerializeField]
    private ItemDialogPair[] customDialogs;
    [SerializeField]
    private ItemData[] possibleFailItems;
    
    private bool busy = false;

    private void Awake() {
        // Recipes in a folder named after this GameObject are added before the shared Generic
        // ones. Because GetBestRecipe keeps the first recipe on a tied score, this machine's own
        // recipe beats a generic one of equal score.
        RecipeData[] customRecipes = Resources.LoadAll<RecipeData>("Recipe/" + gameObject.name);
        RecipeData[] genericRecipes = Resources.LoadAll<RecipeData>("Recipe/Generic");
        List<RecipeData> allRecipes = new List<RecipeData>();
        
        for (int i = 0; i < customRecipes.Length; i++) {
            allRecipes.Add(customRecipes[i]);
        }
        for (int i = 0; i < genericRecipes.Length; i++) {
            allRecipes.Add(genericRecipes[i]);
        }
        recipes = allRecipes.ToArray();
        // Helpers start hidden until the hand picks up an item.
        HideHelpers();
    }

    private void OnEnable() {
        Game.Instance.OnHandPickedUpItem += ShowHelpers;
        Game.Instance.OnHandPutDownItem += HideHelpers;
    }

    private void OnDisable() {
        Game.Instance.OnHandPickedUpItem -= ShowHelpers;
        Game.Instance.OnHandPutDownItem -= HideHelpers;
    }

    private void ShowHelpers() {
        SetHelperState(true);
    }

    private void HideHelpers() {
        SetHelperState(false);
    }

    private void SetHelperState(bool s) {
        if (placementHelpers != null) {
            for (int i = 0; i < placementHelpers.Length; i++) {
                placementHelpers[i].enabled = s;
            }
        }
    }

    public void Combine() {
        if (busy) {
            return;
        }
        // A result still lying on the result spot must be taken before another combine can start.
        if (resultSpot.CurrentItem != null) {
            return;
        }
        int ingredientCount = 0;
        for (int j = 0; j < placeSpots.Length; j++) {
            if (placeSpots[j].CurrentItem != null) {
                ingredientCount++;
            }
        }
        if (ingredientCount < minimumIngredientsToCombine) {
            return;
        }
        busy = true;
        Game.Instance.MonsterLookAtPosition(transform.position);
        StopAllCoroutines();
        StartCoroutine(CombineInternal());
    }

    private IEnumerator CombineInternal() {
        // The recipe is chosen before the wait and before the spots are cleared, because it is
        // read from the items currently on them.
        RecipeData recipe = GetBestRecipe();
        Game.Instance.SetMonsterGraphic(MonsterController.GraphicTypes.Ponder);
        anim.Play();
        AudioManager.Instance.PlaySound(mixSound, transform.position, 1f);
        yield return new WaitForSeconds(secsBeforeDoingSwap);
        for (int i = 0; i < placeSpots.Length; i++) {
            placeSpots[i].ClearItem();
        }
        if (recipe != null) {
            resultSpot.RecieveItem(recipe.Result);
            AudioManager.Instance.PlaySound(spitSoundSuccess, transform.position, 1f);
            yield return new WaitForSeconds(0.7f);
            ItemDialogPair dialogPair = null;
            // There is no break, so if several pairs name the same result, the last one in the
            // array is used.
            for (int i = 0; i < customDialogs.Length; i++) {
                if (customDialogs[i].Item == recipe.Result) {
                    dialogPair = customDialogs[i];
                }
            }
            if (dialogPair == null) {
                // successDialog needs at least one entry, as an index is picked from it at random.
                Game.Instance.RunDialog(successDialog[UnityEngine.Random.Range(0, successDialog.Length)]);
            } else {
                Game.Instance.RunDialog(dialogPair.Dialog);
            }
        } else {
            // With no matching recipe, a random fail item is produced, so possibleFailItems and
            // failDialog each need at least one entry.
            resultSpot.RecieveItem(possibleFailItems[UnityEngine.Random.Range(0, possibleFailItems.Length)]);
            AudioManager.Instance.PlaySound(spitSoundFailure, transform.position, 1f);
            yield return new WaitForSeconds(0.7f);
            Game.Instance.SetMonsterGraphic(MonsterController.GraphicTypes.Sad);
            Game.Instance.RunDialog(failDialog[UnityEngine.Random.Range(0, failDialog.Length)]);
            // The extra 4 seconds keeps the sad graphic up and the machine busy while the fail
            // dialog plays.
            yield return new WaitForSeconds(4f);
        }
        Game.Instance.SetMonsterGraphic(MonsterController.GraphicTypes.Normal);
        busy = false;
    }

    /// <summary>
    /// Any recipe whose ingredients all appear among the placed items qualifies, and extra items do
    /// not disqualify it. The strict comparison keeps the earlier recipe on a tie; with matches
    /// scoring 5 and 7, the one scoring 7 is returned. Returns null when nothing matches.
    /// </summary>
    private RecipeData GetBestRecipe() {
        RecipeData current = null;
        List<ItemData> items = new List<ItemData>();
        for (int i = 0; i < placeSpots.Length; i++) {
            if (placeSpots[i].CurrentItem != null) {
                items.Add(placeSpots[i].CurrentItem);
            }
        }
        for (int i = 0; i < recipes.Length; i++) {
            if (recipes[i].DoesArrayContainIngredients(items.ToArray())) {
                if (current == null) {
                    current = recipes[i];
                } else {
                    if (recipes[i].Score > current.Score) {
                        current = recipes[i];
                    }
                }
            }
        }
        return current;
    }
}
