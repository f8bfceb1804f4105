/*
 * Defines a recipe as required items, required tags and a result, with a Score that ranks
 * competing matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeData : ScriptableObject {
    [SerializeField]
    private ItemData[] requiredItems;
    [SerializeField]
    private TagData[] requiredTags;
    [SerializeField]
    private int extraPriority;
    [SerializeField]
    private ItemData result;

    public ItemData Result {
        get {
            return result;
        }
    }

    public int Score {
        get {
            // Each required item counts 3, each required tag counts 1, and extraPriority is added;
            // two items and one tag with no extra priority score 2 * 3 + 1 = 7.
            return (requiredItems.Length * 3) + requiredTags.Length + extraPriority;
        }
    }

    /// <summary>
    /// Each placed item crosses off one matching copy of a required item and one copy of each of
    /// its tags. So a recipe that lists the same item twice needs it placed twice, and unused items
    /// do not stop a match.
    /// </summary>
    public bool DoesArrayContainIngredients(ItemData[] test) {
        List<ItemData> missingItems = new List<ItemData>();
        for (int i = 0; i < requiredItems.Length; i++) {
            missingItems.Add(requiredItems[i]);
        }
        List<TagData> missingTags = new List<TagData>();
        for (int i = 0; i < requiredTags.Length; i++) {
            missingTags.Add(requiredTags[i]);
        }
        for (int i = 0; i < test.Length; i++) {
            if (missingItems.Contains(test[i])) {
                missingItems.Remove(test[i]);
            }
            for (int j = 0; j < test[i].Tags.Length; j++) {
                if (missingTags.Contains(test[i].Tags[j])) {
                    missingTags.Remove(test[i].Tags[j]);
                }
            }
        }
        return (missingItems.Count == 0 && missingTags.Count == 0);
    }
}
