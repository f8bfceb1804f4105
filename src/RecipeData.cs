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

    /// <summary>
    /// Used to rank matching recipes: each required item counts 3, each tag 1, plus extraPriority.
    /// For example, 2 items and 1 tag score 7.
    /// </summary>
    public int Score {
        get {
            return (requiredItems.Length * 3) + requiredTags.Length + extraPriority;
        }
    }

    /// <summary>
    /// True when test covers every required item and tag; extra items don't matter. Working copies
    /// keep the serialized arrays untouched. Each test item removes one copy of itself and one copy
    /// of each of its tags, so duplicate requirements need as many matches.
    /// </summary>
    public bool DoesArrayContainIngredients(ItemData[] test) {
        List<ItemData> l1 = new List<ItemData>();
        for (int i = 0; i < requiredItems.Length; i++) {
            l1.Add(requiredItems[i]);
        }
        List<TagData> l2 = new List<TagData>();
        for (int i = 0; i < requiredTags.Length; i++) {
            l2.Add(requiredTags[i]);
        }
        for (int i = 0; i < test.Length; i++) {
            if (l1.Contains(test[i])) {
                l1.Remove(test[i]);
            }
            for (int j = 0; j < test[i].Tags.Length; j++) {
                if (l2.Contains(test[i].Tags[j])) {
                    l2.Remove(test[i].Tags[j]);
                }
            }
        }
        return (l1.Count == 0 && l2.Count == 0);
    }
}
