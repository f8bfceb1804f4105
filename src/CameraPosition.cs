/*
 * Marks a camera stop, holding where the character should stand and an optional intro dialog.
 * Visit raises OnArrived every time but runs the intro dialog only on the first visit.
 */
using System;
using UnityEngine;

public class CameraPosition : MonoBehaviour {
    [SerializeField]
    private float characterXPosition;
    [SerializeField]
    private DialogData introDialog;

    private bool visited;

    public Action OnArrived;

    public float CharacterXPosition {
        get {
            return characterXPosition;
        }
    }

    public void Visit() {
        if (OnArrived != null) {
            OnArrived();
        }
        if (!visited) {
            if (introDialog != null) {
                Game.Instance.RunDialog(introDialog);
            }
            visited = true;
        }
    }

    private void OnDrawGizmos() {
        // Draws a thin marker at characterXPosition along world x, not relative to this object,
        // showing where the character will stand.
        Gizmos.DrawCube(Vector3.right * characterXPosition, new Vector3(0.1f, 1f, 10f));
    }
}
