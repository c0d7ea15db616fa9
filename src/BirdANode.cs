/*
 * Moves the object frame by frame along a curve from its starting local position to a random point
 * at x 1020, then deactivates it. InitRoute picks a fresh route and step count.
 */
using UnityEngine;

public class BirdANode : MonoBehaviour {

    Bezier currentBezier;
    Vector3 origPos;

    int posCount;
    int currentPosIndex;

    void Start() {
        origPos = transform.localPosition;
        InitRoute();
    }

    void Update() {
        if (currentPosIndex > posCount) {
            gameObject.SetActive(false);
        } else {
            // With posCount 800 this samples t = 0, 1/800, ..., 1, so the path takes 801 frames.
            Vector3 newPos = currentBezier.GetPointAtTime((float)currentPosIndex / posCount);
            transform.localPosition = newPos;

            currentPosIndex += 1;
        }
    }

    public void InitRoute() {
        currentPosIndex = 0;
        posCount = Random.Range(800, 2000);

        GenerateLeftLine();

        transform.localScale = Vector3.one;
    }

    void GenerateLeftLine() {
        Vector3 midPos = new Vector3((Random.Range(0, 1000) - 500f), (Random.Range(0, 1200) - 600f));
        Vector3 endPos = new Vector3(1020, (Random.Range(0, 1000) - 500f));

        currentBezier = new Bezier(origPos, midPos, Vector3.zero, endPos);
    }
}
