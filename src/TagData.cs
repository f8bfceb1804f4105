/*
 * Tag asset that can supply a fallback sound for items.
 */
using UnityEngine;

public class TagData : ScriptableObject {
    [SerializeField]
    private AudioClip itemSound;

    public AudioClip ItemSound {
        get {
            return itemSound;
        }
    }
}
