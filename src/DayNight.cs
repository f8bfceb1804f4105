/*
 * Runs a repeating day cycle: dayPercProgression climbs from 0 to 1 at speed per second, turning
 * the light one full rotation and blending the ambient colour, and raises OnDayPassed each time it
 * wraps. A full cycle takes 1 / speed seconds.
 */
using System;
using UnityEngine;

public class DayNight : MonoBehaviour {
    [SerializeField]
    private Color[] colourPer45Degrees;
    [SerializeField]
    private Transform lightTransform;
    public float speed = 1f;

    private float dayPercProgression;

    public Action OnDayPassed;

    public bool IsDay {
        get {
            return dayPercProgression < 0.5f;
        }
    }

    private void Update() {
        dayPercProgression += Time.deltaTime * speed;
        // A while instead of an if raises OnDayPassed once for each whole day crossed, when a
        // single frame's step spans more than one day.
        while (dayPercProgression >= 1f) {
            dayPercProgression -= 1f;
            if (OnDayPassed != null) {
                OnDayPassed();
            }
        }

        lightTransform.localEulerAngles = Vector3.right * dayPercProgression * 360f;
        // colourPer45Degrees needs 8 entries. At 0.3, 0.3 * 8 = 2.4 blends entries 2 and 3 at 0.4;
        // past 7/8 the upper index wraps to 0, so the colour returns to the first entry.
        int firstIndex = Mathf.FloorToInt(dayPercProgression * 8f);
        int lastIndex = Mathf.CeilToInt(dayPercProgression * 8f);
        if (lastIndex > 7) {
            lastIndex = 0;
        }
        RenderSettings.ambientLight = Color.Lerp(colourPer45Degrees[firstIndex], colourPer45Degrees[lastIndex], dayPercProgression * 8f - firstIndex);
    }
}
