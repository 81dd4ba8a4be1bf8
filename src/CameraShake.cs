using UnityEngine;

/// <summary>
/// Shakes the camera around where it stands, then puts it back there.
/// </summary>
public class CameraShake : MonoBehaviour {

	private float shakeAmount = 0f;
	private float shakeDuration = 0f;
	private Vector3 originalPosition;

	/// <summary>
	/// shakeAmount is the farthest the camera is moved in world units, shakeDuration how many
	/// seconds of scaled time the shake lasts.
	/// </summary>
	public void ShakeCamera(float shakeAmount, float shakeDuration) {
		if (this.shakeDuration <= 0f) {
			originalPosition = transform.position;
		}
		this.shakeAmount = shakeAmount;
		this.shakeDuration = shakeDuration;
	}

	void Update() {
		if (shakeDuration <= 0f) {
			return;
		}

		shakeDuration -= Time.deltaTime;
		if (shakeDuration > 0f) {
			float x = originalPosition.x + Random.Range(-shakeAmount, shakeAmount);
			float y = originalPosition.y + Random.Range(-shakeAmount, shakeAmount);
			transform.position = new Vector3(x, y, originalPosition.z);
		} else {
			transform.position = originalPosition;
		}
	}
}
