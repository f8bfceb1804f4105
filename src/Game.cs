/*
 * Central hub that other scripts reach through the static Instance. It forwards dialog, camera and
 * monster requests to the components set in the scene, relays the day/night component's day-passed
 * event, and tracks the item held in the hand. Awake needs dayNight assigned beforehand, and
 * SetGameMode needs an AudioManager instance to exist. Start opens the intro dialog on the first
 * frame.
 */
using System;
using UnityEngine;

public class Game : MonoBehaviour {
    /// <summary>
    /// Holds the Game whose Awake ran last.
    /// </summary>
    public static Game Instance;

    [SerializeField]
    private DayNight dayNight;
    [SerializeField]
    private CameraController cameraController;
    [SerializeField]
    private DialogController dialogController;
    [SerializeField]
    private MonsterController monster;

    private ItemData heldItem;
    /// <summary>
    /// True from the start of an intro-mode dialog until the next call that leaves dialog mode.
    /// </summary>
    private bool introRunning;

    public Action OnDayPassed;
    public Action OnHandPickedUpItem;
    public Action OnHandPutDownItem;

    public bool IsHoldingItem {
        get {
            return heldItem != null;
        }
    }

    private void Awake() {
        Instance = this;
        dayNight.OnDayPassed += DayPassed;
    }

    private void Start() {
        dialogController.DoIntro();
    }

    private void DayPassed() {
        // Raised only when a handler is attached.
        if (OnDayPassed != null) {
            OnDayPassed();
        }
    }

    public void RunDialog(DialogData data) {
        dialogController.RunDialog(data);
    }

    /// <summary>
    /// Play begins when a dialog that started in intro mode ends, even if another dialog replaced
    /// it before its end.
    /// </summary>
    public void SetGameMode(bool dialog, bool intro) {
        cameraController.SetDialogMode(dialog);
        AudioManager.Instance.SetMusicDucking(dialog);
        if (dialog) {
            if (intro) {
                introRunning = true;
            }
        } else if (introRunning) {
            introRunning = false;
            // Runs once per intro, because the flag is cleared first.
            cameraController.Init();
        }
    }

    public void SendMonsterToPosition(float x) {
        monster.WalkTo(x);
    }

    public void MonsterLookAtPosition(Vector3 pos) {
        monster.LookAt(pos);
    }

    public void SetMonsterGraphic(MonsterController.GraphicTypes type) {
        monster.SetGraphic(type);
    }

    public void PickedUpItem(ItemData item) {
        heldItem = item;
        AudioManager.Instance.PlaySound(item.GetAudioClip(), monster.transform.position, 1f);
        if (OnHandPickedUpItem != null) {
            OnHandPickedUpItem();
        }
    }

    /// <summary>
    /// Puts the held item on the spot; with an empty hand nothing happens.
    /// </summary>
    public void UseHeldItem(ClickableWorldSpot spot) {
        if (heldItem == null) {
            return;
        }
        ItemData item = heldItem;
        // The hand is empty before the spot receives the item, so anything the spot triggers sees
        // IsHoldingItem as false.
        heldItem = null;
        spot.RecieveItem(item);
        if (OnHandPutDownItem != null) {
            OnHandPutDownItem();
        }
    }
}
