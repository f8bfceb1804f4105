using UnityEngine;
using UnityEngine.UI;

public class MonsterController : MonoBehaviour {

    public enum GraphicTypes {
        Normal,
        Ponder,
        Sad
    }

    [SerializeField]
    private Image image;
    /// <summary>
    /// One sprite per GraphicTypes member, in the enum's order.
    /// </summary>
    [SerializeField]
    private Sprite[] graphics;

    public void SetGraphic(GraphicTypes type) {
        image.sprite = graphics[(int)type];
    }

    /// <summary>
    /// Walks the way the camera pans: along x only, over 5 s, facing where it goes.
    /// </summary>
    public void WalkTo(float x) {
        LookAt(Vector3.right * x);
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, 5f, new GoTweenConfig().position(new Vector3(x, transform.position.y, transform.position.z), false).setEaseType(GoEaseType.QuadInOut));
    }

    /// <summary>
    /// Faces the position by mirroring on x; a position straight above or below keeps the facing.
    /// </summary>
    public void LookAt(Vector3 pos) {
        if (pos.x != transform.position.x) {
            transform.localScale = new Vector3(pos.x < transform.position.x ? -1f : 1f, 1f, 1f);
        }
    }
}
