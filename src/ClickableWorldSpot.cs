/*
 * Holds at most one item on a clickable spot, shows its sprite, and lets the player place, swap or
 * pick up items through Game. When allowGrowth is set, each day passed raised by Game counts up
 * the item's growth until it turns into a random entry of its PossibleItemsToGrowInto.
 * OnItemWasPlaced and OnItemWasPickedUp let other code react to these changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickableWorldSpot : MonoBehaviour {
    public Action OnItemWasPickedUp;
    public Action<ItemData> OnItemWasPlaced;
    [SerializeField]
    private bool sway = true;
    [SerializeField]
    private bool allowGrowth;
    [SerializeField]
    private bool placeable = true;
    [SerializeField]
    private Image itemImage;

    private ItemData currentItem;
    private float waveOffset;
    private int growth;

    public ItemData CurrentItem {
        get {
            return currentItem;
        }
    }

    private void Awake() {
        // A random phase for each spot keeps neighbouring spots from swaying in step.
        waveOffset = UnityEngine.Random.Range(0f, 10f);
        ClearItem();
    }

    private void OnEnable() {
        // Subscribing only while enabled means a disabled spot does not count growth days.
        Game.Instance.OnDayPassed += DayPassed;
    }

    private void OnDisable() {
        Game.Instance.OnDayPassed -= DayPassed;
    }

    private void Update() {
        if (sway) {
            // The sine angle in degrees is (time + offset) * 25, so one sway cycle takes 360 / 25
            // = 14.4 seconds and swings the image by up to 2 degrees either way around y.
            itemImage.transform.localEulerAngles = new Vector3(270f, Mathf.Sin((Time.realtimeSinceStartup + waveOffset) * Mathf.Deg2Rad * 25f) * 2f, 0f);
        }
    }

    private void DayPassed() {
        if (currentItem != null && allowGrowth) {
            growth++;
            // Growth needs GrowTime days and at least one grow target; with the default GrowTime
            // of 2, the item changes on the second day passed after it was placed.
            if (growth >= currentItem.GrowTime && currentItem.PossibleItemsToGrowInto != null && currentItem.PossibleItemsToGrowInto.Length > 0) {
                ItemData result = currentItem.PossibleItemsToGrowInto[UnityEngine.Random.Range(0, currentItem.PossibleItemsToGrowInto.Length)];

                ClearItem();
                RecieveItem(result);
            }
        }
    }

    public void RecieveItem(ItemData data) {
        // Placing the same ItemData that is already here keeps the growth count, while a different
        // item starts again from zero.
        if (data != currentItem) {
            growth = 0;
        }
        currentItem = data;
        itemImage.sprite = data.Sprite;
        itemImage.enabled = true;
        if (OnItemWasPlaced != null) {
            OnItemWasPlaced(data);
        }
    }

    public void Clicked() {
        if (currentItem == null) {
            if (placeable) {
                Game.Instance.UseHeldItem(this);
            }
        } else {
            // With an item here and one in hand, the held item goes down and the old one is picked
            // up as a swap; old is read first so the item handed back is the one that was here.
            if (Game.Instance.IsHoldingItem) {
                if (placeable) {
                    ItemData old = currentItem;
                    Game.Instance.UseHeldItem(this);
                    Game.Instance.PickedUpItem(old);
                }
            } else {
                Game.Instance.PickedUpItem(currentItem);
                ClearItem();
                if (OnItemWasPickedUp != null) {
                    OnItemWasPickedUp();
                }
            }
        }
    }

    public void ClearItem() {
        growth = 0;
        currentItem = null;
        itemImage.sprite = null;
        itemImage.enabled = false;
    }
}
