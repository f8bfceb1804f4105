/*
 * Moves the camera sideways between an ordered list of CameraPosition stops, and eases its pitch
 * between a normal angle and a dialog angle. Each arrow method finds the current stop's index and
 * steps one place left or right through MoveToPosition. That method tweens the x position, sends
 * the monster to the stop's character x, updates which arrows show, and calls the stop's Visit
 * after 3 seconds. The busy flag, shared by both arrow methods, blocks new moves until NotBusy
 * runs 3.5 seconds after a move starts. Init must be called to apply the serialized starting
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour {

    [SerializeField]
    private AudioClip clickSound;
    [SerializeField]
    private GameObject leftArrow;
    [SerializeField]
    private GameObject rightArrow;
    [SerializeField]
    private Animation leftArrowAnim;
    [SerializeField]
    private Animation rightArrowAnim;
    [SerializeField]
    private List<CameraPosition> cameraPositions = new List<CameraPosition>();
    [SerializeField]
    private CameraPosition currentPosition;

    private bool busy = false;

    /// <summary>
    /// targetXRot is the pitch Update eases toward, and realRot is the value actually applied, so a
    /// change from SetDialogMode shows as a gradual tilt rather than a jump.
    /// </summary>
    private float targetXRot = 13.27162f;
    private float realRot = 13.27162f;

    public void Init() {
        if (currentPosition != null) {
            MoveToPosition(currentPosition);
        }
    }

    private void Update() {
        // Each frame closes about deltaTime of the remaining gap, so at 60 fps roughly 1.7% per
        // frame, approaching the target without overshooting.
        realRot = Mathf.Lerp(realRot, targetXRot, Time.deltaTime * 1f);
        transform.localEulerAngles = Vector3.right * realRot;
    }

    public void SetDialogMode(bool dialog) {
        targetXRot = dialog ? 9.5f : 13.27162f;
    }

    public void MoveCameraLeft() {
        leftArrowAnim.Play();
        // The arrow animation and click play on every press, even while busy, so the press gets
        // feedback though the move is ignored.
        AudioManager.Instance.PlaySound(clickSound, leftArrow.transform.position, 1f);
        if (busy) {
            return;
        }
        busy = true;
        int i = cameraPositions.IndexOf(currentPosition);
        if (i > 0) {
            MoveToPosition(cameraPositions[i - 1]);
        }
    }
    
    public void MoveCameraRight() {
        rightArrowAnim.Play();
        AudioManager.Instance.PlaySound(clickSound, rightArrow.transform.position, 1f);
        if (busy) {
            return;
        }
        busy = true;
        int i = cameraPositions.IndexOf(currentPosition);
        if (i < cameraPositions.Count - 1) {
            MoveToPosition(cameraPositions[i + 1]);
        }
    }

    private void MoveToPosition(CameraPosition pos) {
        currentPosition = pos;
        // Ending earlier tweens on this transform first lets a new move replace one still in
        // progress, rather than fight it.
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, 5f, new GoTweenConfig().position(new Vector3(pos.transform.position.x, transform.position.y, transform.position.z), false).setEaseType(GoEaseType.QuadInOut));
        Game.Instance.SendMonsterToPosition(pos.CharacterXPosition);
        // NotBusy at 3.5 seconds unlocks the arrows before the 5 second tween ends, and the Visit
        // at 3 seconds comes slightly earlier still.
        Invoke("NotBusy", 3.5f);
        int i = cameraPositions.IndexOf(pos);
        leftArrow.SetActive(i > 0);
        rightArrow.SetActive(i < cameraPositions.Count - 1);
        // Stopping coroutines cancels a DelayedVisit still pending from an earlier move, so only
        // the latest stop gets visited.
        StopAllCoroutines();
        StartCoroutine(DelayedVisit(pos, 3f));
    }

    private void NotBusy() {
        busy = false;
    }

    private IEnumerator DelayedVisit(CameraPosition pos, float delay) {
        yield return new WaitForSeconds(delay);
        pos.Visit();
    }
}
