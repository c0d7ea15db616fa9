/*
 * Moves a flying sprite along random cubic Bezier paths that cross the screen between x -1020 and
 * 1020. Update advances one step per frame, not per unit of time. When a path is finished,
 * InitRoute picks a new length, a new sprite set numbered 0 to 9 and a new direction, and builds
 * the next curve.
 */
using UnityEngine;

public class FlyNode : MonoBehaviour {
    private Bezier currentBezier;
    private int direction;
    private int posCount;
    private int currentPosIndex;

    void Start() {
        InitRoute();
    }

    /// <summary>
    /// currentPosIndex runs from 0 to posCount inclusive, so a path takes posCount + 1 frames and
    /// ends exactly on its end point (t = 1) before a new route is chosen.
    /// </summary>
    void Update() {
        if (currentPosIndex > posCount) {
            InitRoute();
        } else {
            Vector3 pos = currentBezier.GetPointAtTime((float)currentPosIndex / posCount);
            this.transform.localPosition = pos;
            currentPosIndex += 1;
        }
    }

    void InitRoute() {
        currentPosIndex = 0;
        // posCount is 1200 to 2499 frames; at 60 fps a crossing lasts about 20 to 42 seconds.
        posCount = UnityEngine.Random.Range(1200, 2500);
        int type = UnityEngine.Random.Range(0, 10);
        direction = UnityEngine.Random.Range(0, 2);
        if (direction == 0) {
            GenerateLeftLine();
            // The sprite is set to frame "_0" of the chosen prefix, and the sprite animation is
            // given the same prefix so its frames match the flight direction.
            this.gameObject.GetComponent<UISprite>().spriteName = "flyleft" + type + "_0";
            this.gameObject.GetComponent<UISpriteAnimation>().namePrefix = "flyleft" + type;
        } else {
            GenerateRightLine();
            this.gameObject.GetComponent<UISprite>().spriteName = "flyright" + type + "_0";
            this.gameObject.GetComponent<UISpriteAnimation>().namePrefix = "flyright" + type;
        }
        this.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The left route starts at x -1020 and ends at x 1020, each end with y from -500 to 499. The
    /// middle point is anywhere in x -800 to 799 and y -600 to 599, and Vector3.zero is passed as
    /// the third Bezier point.
    /// </summary>
    void GenerateLeftLine() {
        Vector3 start = new Vector3(-1020, UnityEngine.Random.Range(0, 1000) - 500);
        Vector3 mid = new Vector3(UnityEngine.Random.Range(0, 1600) - 800, UnityEngine.Random.Range(0, 1200) - 600);
        Vector3 end = new Vector3(1020, UnityEngine.Random.Range(0, 1000) - 500);
        currentBezier = new Bezier(start, mid, Vector3.zero, end);
    }

    /// <summary>
    /// Mirror of GenerateLeftLine, flying from x 1020 to x -1020.
    /// </summary>
    void GenerateRightLine() {
        Vector3 start = new Vector3(1020, UnityEngine.Random.Range(0, 1000) - 500);
        Vector3 mid = new Vector3(UnityEngine.Random.Range(0, 1600) - 800, UnityEngine.Random.Range(0, 1200) - 600);
        Vector3 end = new Vector3(-1020, UnityEngine.Random.Range(0, 1000) - 500);
        currentBezier = new Bezier(start, mid, Vector3.zero, end);
    }

}
