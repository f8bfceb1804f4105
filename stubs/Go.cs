// Stands in for the tween library that CameraController and MonsterController call: only Go.to
// with a position tween on a quadratic ease-in-out, and Go.killAllTweensWithTarget.
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType {
    QuadInOut
}

public class GoTweenConfig {
    internal Vector3 end;
    internal bool relative;

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false) {
        end = endValue;
        relative = isRelative;
        return this;
    }

    /// <summary>
    /// QuadInOut is the only ease here.
    /// </summary>
    public GoTweenConfig setEaseType(GoEaseType easeType) {
        return this;
    }
}

public class Go : MonoBehaviour {
    private class Tween {
        public Transform target;
        public Vector3 from, to;
        public float duration, elapsed;
    }

    private static readonly List<Tween> tweens = new List<Tween>();
    private static Go runner;

    /// <summary>
    /// Moves target from where it stands to the configured position over duration seconds,
    /// advanced each frame by a runner object that the first tween creates.
    /// </summary>
    public static void to(Transform target, float duration, GoTweenConfig config) {
        if (runner == null) {
            runner = new GameObject("Go").AddComponent<Go>();
        }
        Vector3 start = target.position;
        tweens.Add(new Tween { target = target, from = start, to = config.relative ? start + config.end : config.end, duration = duration });
    }

    public static void killAllTweensWithTarget(Transform target) {
        tweens.RemoveAll(t => t.target == target);
    }

    private void Update() {
        foreach (Tween t in tweens.ToArray()) {
            t.elapsed += Time.deltaTime;
            float p = Mathf.Clamp(t.elapsed / t.duration, 0f, 1f);
            float eased = p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            if (t.target != null) {
                t.target.position = Vector3.Lerp(t.from, t.to, eased);
            }
            if (p >= 1f || t.target == null) {
                tweens.Remove(t);
            }
        }
    }
}
