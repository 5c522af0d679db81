/*
 * On iPhone X class screens, enlarges the orthographic camera view, scales up and lowers the
 * background, and raises two other assigned objects so the layout fits.
 */
using UnityEngine;

public class GameAssetScaler : MonoBehaviour {
    public Camera mainCamera;
    public GameObject background;
    public GameObject weaknesses;
    public GameObject objectives;

    public void Awake() {
        if (UIUtilities.CheckIphoneX())
        {
            mainCamera.orthographicSize = 725f;

            background.transform.localScale = background.transform.localScale * 1.5f;
            background.transform.position += Vector3.down * 47.5f;

            weaknesses.transform.position += Vector3.up * 100f;
            objectives.transform.position += Vector3.up * 100f;
        }
    }
}
