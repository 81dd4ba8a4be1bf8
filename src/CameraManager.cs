/*
 * Keeps the camera at a fixed horizontal offset from playerUFO using 0.1-second X tweens, and
 * snaps it back to a fixed start position on restart.
 */
using UnityEngine;
using DG.Tweening;

public class CameraManager : MonoBehaviour {
    public GameObject playerUFO;
    private float offsetX;
    private Vector3 initialPosition = new Vector3(-2.0f, 0.0f, -10.0f);

    // Use this for initialization
    void Start () {
        // The offset is the starting gap plus 2; for example, a camera at 0 and a UFO at -1 give
        // 3.
        offsetX = transform.position.x + 2.0f - playerUFO.transform.position.x;
    }

    public void initializeCamera() {
        transform.position = initialPosition;
        transform.DOMoveX(playerUFO.transform.position.x + offsetX, 0.1f);
    }

    public void moveCamera() {
        transform.DOMoveX(playerUFO.transform.position.x + offsetX, 0.1f);
    }

    public void restartCamera() {
        transform.position = initialPosition;
    }
}
