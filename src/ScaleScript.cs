/*
 * Runs each frame until the screen is wider than 1:2, then shrinks this object once; for 1080x1920
 * the ratio is 0.5625 and the scale is (0.5/0.5625)^1.3 ≈ 0.858.
 */
using UnityEngine;

public class ScaleScript : MonoBehaviour {
    private bool isScaled = false;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (isScaled) {
            return;
        }

        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio > (1.0f / 2.0f)) {
            float scale = (float)System.Math.Pow((1.0f / 2.0f) / ratio, 1.3);

            gameObject.transform.localScale = new Vector3(scale, scale, 1.0f);

            isScaled = true;
        }
    }
}
