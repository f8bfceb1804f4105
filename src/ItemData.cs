/*
 * Describes an item asset: display name, description lines, sprite, tags, an optional sound, and
 * how it grows, waiting GrowTime days before turning into one of PossibleItemsToGrowInto.
 */
using UnityEngine;

public class ItemData : ScriptableObject {
    [SerializeField]
    private string properName;
    [SerializeField]
    private string[] description;
    [SerializeField]
    private AudioClip itemSound;
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private TagData[] tags;
    [SerializeField]
    private int growTime = 2;
    [SerializeField]
    private ItemData[] possibleItemsToGrowInto;

    public string ProperName {
        get {
            return properName;
        }
    }

    public string[] Description {
        get {
            return description;
        }
    }

    public Sprite Sprite {
        get {
            return sprite;
        }
    }

    public TagData[] Tags {
        get {
            return tags;
        }
    }

    public int GrowTime {
        get {
            return growTime;
        }
    }

    public ItemData[] PossibleItemsToGrowInto {
        get {
            return possibleItemsToGrowInto;
        }
    }

    /// <summary>
    /// The item's own sound wins; otherwise the first tag in order that has a sound is used, and
    /// null comes back when none does. tags must be set whenever itemSound is empty, since the loop
    /// reads its length.
    /// </summary>
    public AudioClip GetAudioClip() {
        if (itemSound != null) {
            return itemSound;
        } else {
            for (int i = 0; i < tags.Length; i++) {
                if (tags[i].ItemSound != null) {
                    return tags[i].ItemSound;
                }
            }
        }
        return null;
    }
}
