/*
 * Drives two groups of five coin objects each. When a group is shown, the coins are flung up in a
 * fan. After a catch they are pulled toward an on-screen catcher, and a reward is paid when they
 * arrive. Callers drive the cycle through showCoin1/showCoin2, then catchCoin1/catchCoin2, then
 * hideCoin1/hideCoin2 or disableCoins, while Update does the per-frame work in between. Two flags
 * per group carry state across frames, and each group's first coin stands for the whole group in
 * the visibility, position and arrival checks.
 */
using UnityEngine;

public class CoinsManager : MonoBehaviour {

	/// <summary>
	/// Every method touches all five coins of a group together, and only coin1_1 is read for
	/// visibility, x position and arrival.
	/// </summary>
	public GameObject coin1_1;
	public GameObject coin1_2;
	public GameObject coin1_3;
	public GameObject coin1_4;
	public GameObject coin1_5;

	public GameObject coin2_1;
	public GameObject coin2_2;
	public GameObject coin2_3;
	public GameObject coin2_4;
	public GameObject coin2_5;

	/// <summary>
	/// The caught coins fly to this object; Update moves it every frame, and its AudioSource plays
	/// the catch sound.
	/// </summary>
	public GameObject coinsCatcher;

	/// <summary>
	/// catchCoin sets these, and Update clears them when the group's first coin comes within
	/// catchCoinDistance of the catcher; while set, the group is pulled toward the catcher every
	/// frame.
	/// </summary>
	bool hasCatchedCoin1 = false;
	bool hasCatchedCoin2 = false;
	/// <summary>
	/// These make the upward launch happen only once per showing. Only hideCoin1/hideCoin2 clear
	/// them, so after disableCoins alone a later show does not launch the coins again.
	/// </summary>
	bool wasAppliedImpulseCoin1 = false;
	bool wasAppliedImpulseCoin2 = false;
	const int COIN_PRIZE = 5;

	/// <summary>
	/// Viewport coordinates run from 0 to 1 starting at the bottom-left corner, so this keeps the
	/// catcher near the top-left of whatever the main camera sees.
	/// </summary>
	private Vector3 coinCatcherViewportPosition = new Vector3(0.175f, 0.95f, 0f);
	/// <summary>
	/// This is the Lerp fraction coinSpeed * Time.deltaTime: at 60 frames per second it is about
	/// 0.17, so each frame closes roughly a sixth of the remaining gap. Vector3.Lerp clamps it to 1
	/// on frames of 0.1 seconds or longer.
	/// </summary>
	private float coinSpeed = 10f;
	private float catchCoinDistance = 1f;
	/// <summary>
	/// Hiding and showing change only y between these two values; x is carried over from the
	/// current positions.
	/// </summary>
	private float hiddenYPosition = -4f;
	private float visibleYPosition = -3f;

	// Use this for initialization
	void Start () {
		// Parks every coin at hiddenYPosition and keeps its x; the coins are not deactivated here.
		coin1_1.transform.position = new Vector2(coin1_1.transform.position.x, hiddenYPosition);
		coin1_2.transform.position = new Vector2(coin1_2.transform.position.x, hiddenYPosition);
		coin1_3.transform.position = new Vector2(coin1_3.transform.position.x, hiddenYPosition);
		coin1_4.transform.position = new Vector2(coin1_4.transform.position.x, hiddenYPosition);
		coin1_5.transform.position = new Vector2(coin1_5.transform.position.x, hiddenYPosition);

		coin2_1.transform.position = new Vector2(coin2_1.transform.position.x, hiddenYPosition);
		coin2_2.transform.position = new Vector2(coin2_2.transform.position.x, hiddenYPosition);
		coin2_3.transform.position = new Vector2(coin2_3.transform.position.x, hiddenYPosition);
		coin2_4.transform.position = new Vector2(coin2_4.transform.position.x, hiddenYPosition);
		coin2_5.transform.position = new Vector2(coin2_5.transform.position.x, hiddenYPosition);
	}
	
	// Update is called once per frame
	void Update () {
		// The catcher is recomputed every frame so it stays at the same screen spot while the
		// camera moves.
		coinsCatcher.transform.position = Camera.main.ViewportToWorldPoint(coinCatcherViewportPosition);
		// This fires on the first frame the group is active after a show. All five impulses push
		// up by 8 and spread sideways from -1 to 1, fanning the coins out.
		if(coin1_1.activeSelf && !wasAppliedImpulseCoin1) {
			coin1_1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1f, 8f), ForceMode2D.Impulse);
			coin1_2.GetComponent<Rigidbody2D>().AddForce(new Vector2(-0.5f, 8f), ForceMode2D.Impulse);
			coin1_3.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 8f), ForceMode2D.Impulse);
			coin1_4.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.5f, 8f), ForceMode2D.Impulse);
			coin1_5.GetComponent<Rigidbody2D>().AddForce(new Vector2(1f, 8f), ForceMode2D.Impulse);
			wasAppliedImpulseCoin1 = true;
		}

		if(coin2_1.activeSelf && !wasAppliedImpulseCoin2) {
			coin2_1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1f, 8f), ForceMode2D.Impulse);
			coin2_2.GetComponent<Rigidbody2D>().AddForce(new Vector2(-0.5f, 8f), ForceMode2D.Impulse);
			coin2_3.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 8f), ForceMode2D.Impulse);
			coin2_4.GetComponent<Rigidbody2D>().AddForce(new Vector2(0.5f, 8f), ForceMode2D.Impulse);
			coin2_5.GetComponent<Rigidbody2D>().AddForce(new Vector2(1f, 8f), ForceMode2D.Impulse);
			wasAppliedImpulseCoin2 = true;
		}
        
        if(hasCatchedCoin1) {
			moveCoin1ToCounter();
		}

		if(hasCatchedCoin2) {
			moveCoin2ToCounter();
		}
        // Arrival is judged by coin1_1 alone. Within 1 unit, all five coins are deactivated,
        // COIN_PRIZE (5) is added through GameManager and PlayerUFO's beam is disabled. The flag
        // is cleared first, so this pays once per catch.
        if(Vector3.Distance(coin1_1.transform.position, coinsCatcher.transform.position) <= catchCoinDistance && hasCatchedCoin1) {
            hasCatchedCoin1 = false;
			coin1_1.SetActive(false);
			coin1_2.SetActive(false);
			coin1_3.SetActive(false);
			coin1_4.SetActive(false);
			coin1_5.SetActive(false);
			GameObject.Find("GameManager").GetComponent<GameManager>().incrementCurrentCoins(COIN_PRIZE);
			GameObject.Find("PlayerUFO").GetComponent<UFOManager>().disableUFOBeam();
		}

		if(Vector3.Distance(coin2_1.transform.position, coinsCatcher.transform.position) <= catchCoinDistance && hasCatchedCoin2) {
			hasCatchedCoin2 = false;
			coin2_1.SetActive(false);
			coin2_2.SetActive(false);
			coin2_3.SetActive(false);
			coin2_4.SetActive(false);
			coin2_5.SetActive(false);
			GameObject.Find("GameManager").GetComponent<GameManager>().incrementCurrentCoins(COIN_PRIZE);
			GameObject.Find("PlayerUFO").GetComponent<UFOManager>().disableUFOBeam();
		}
	}

	/// <summary>
	/// Each coin moves a fraction of the way to the catcher's current position, so the approach is
	/// fast at first, then slow, and never overshoots. Update keeps calling this until arrival.
	/// </summary>
	private void moveCoin1ToCounter() {
        coin1_1.transform.position = Vector3.Lerp(coin1_1.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin1_2.transform.position = Vector3.Lerp(coin1_2.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin1_3.transform.position = Vector3.Lerp(coin1_3.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin1_4.transform.position = Vector3.Lerp(coin1_4.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin1_5.transform.position = Vector3.Lerp(coin1_5.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		hasCatchedCoin1 = true;
	}

	private void moveCoin2ToCounter() {
		coin2_1.transform.position = Vector3.Lerp(coin2_1.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin2_2.transform.position = Vector3.Lerp(coin2_2.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin2_3.transform.position = Vector3.Lerp(coin2_3.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin2_4.transform.position = Vector3.Lerp(coin2_4.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		coin2_5.transform.position = Vector3.Lerp(coin2_5.transform.position, coinsCatcher.transform.position, coinSpeed * Time.deltaTime);
		hasCatchedCoin2 = true;
	}

	/// <summary>
	/// Every coin is placed at coin1_1's x and visibleYPosition, so the group starts stacked at one
	/// point; the launch impulses in Update then spread them out.
	/// </summary>
	public void showCoin1() {
		coin1_1.transform.position = new Vector2(coin1_1.transform.position.x, visibleYPosition);
		coin1_2.transform.position = new Vector2(coin1_1.transform.position.x, visibleYPosition);
		coin1_3.transform.position = new Vector2(coin1_1.transform.position.x, visibleYPosition);
		coin1_4.transform.position = new Vector2(coin1_1.transform.position.x, visibleYPosition);
		coin1_5.transform.position = new Vector2(coin1_1.transform.position.x, visibleYPosition);
		coin1_1.SetActive(true);
		coin1_2.SetActive(true);
		coin1_3.SetActive(true);
		coin1_4.SetActive(true);
		coin1_5.SetActive(true);
	}

	public void showCoin2() {
		coin2_1.transform.position = new Vector2(coin2_1.transform.position.x, visibleYPosition);
		coin2_2.transform.position = new Vector2(coin2_1.transform.position.x, visibleYPosition);
		coin2_3.transform.position = new Vector2(coin2_1.transform.position.x, visibleYPosition);
		coin2_4.transform.position = new Vector2(coin2_1.transform.position.x, visibleYPosition);
		coin2_5.transform.position = new Vector2(coin2_1.transform.position.x, visibleYPosition);
		coin2_1.SetActive(true);
		coin2_2.SetActive(true);
		coin2_3.SetActive(true);
		coin2_4.SetActive(true);
		coin2_5.SetActive(true);
	}

	/// <summary>
	/// Apart from hiding and deactivating the group, this is where the launch flag is cleared,
	/// which lets the next showCoin1 launch the coins again.
	/// </summary>
	public void hideCoin1() {
		coin1_1.transform.position = new Vector2(coin1_1.transform.position.x, hiddenYPosition);
		coin1_2.transform.position = new Vector2(coin1_2.transform.position.x, hiddenYPosition);
		coin1_3.transform.position = new Vector2(coin1_3.transform.position.x, hiddenYPosition);
		coin1_4.transform.position = new Vector2(coin1_4.transform.position.x, hiddenYPosition);
		coin1_5.transform.position = new Vector2(coin1_5.transform.position.x, hiddenYPosition);
		coin1_1.SetActive(false);
		coin1_2.SetActive(false);
		coin1_3.SetActive(false);
		coin1_4.SetActive(false);
		coin1_5.SetActive(false);
		wasAppliedImpulseCoin1 = false;
	}

	public void hideCoin2() {
		coin2_1.transform.position = new Vector2(coin2_1.transform.position.x, hiddenYPosition);
		coin2_2.transform.position = new Vector2(coin2_2.transform.position.x, hiddenYPosition);
		coin2_3.transform.position = new Vector2(coin2_3.transform.position.x, hiddenYPosition);
		coin2_4.transform.position = new Vector2(coin2_4.transform.position.x, hiddenYPosition);
		coin2_5.transform.position = new Vector2(coin2_5.transform.position.x, hiddenYPosition);
		coin2_1.SetActive(false);
		coin2_2.SetActive(false);
		coin2_3.SetActive(false);
		coin2_4.SetActive(false);
		coin2_5.SetActive(false);
		wasAppliedImpulseCoin2 = false;
	}
    
	public bool isVisibleCoin1() {
		return coin1_1.activeSelf;
	}

	public bool isVisibleCoin2() {
		return coin2_1.activeSelf;
	}

	/// <summary>
	/// The pull toward the catcher starts on the next Update; the sound plays only if GameManager
	/// reports sound is enabled.
	/// </summary>
	public void catchCoin1() {
		if(GameObject.Find("GameManager").GetComponent<GameManager>().getIsSoundEnabled()) {
			coinsCatcher.GetComponent<AudioSource>().Play();
		}
		hasCatchedCoin1 = true;
	}

	public void catchCoin2() {
		if(GameObject.Find("GameManager").GetComponent<GameManager>().getIsSoundEnabled()) {
			coinsCatcher.GetComponent<AudioSource>().Play();
		}
		hasCatchedCoin2 = true;
	}

	/// <summary>
	/// Deactivates both groups without moving them or changing any flags, so a catch in progress
	/// keeps its flag set.
	/// </summary>
	public void disableCoins() {
		coin1_1.SetActive(false);
		coin1_2.SetActive(false);
		coin1_3.SetActive(false);
		coin1_4.SetActive(false);
		coin1_5.SetActive(false);
		coin2_1.SetActive(false);
		coin2_2.SetActive(false);
		coin2_3.SetActive(false);
		coin2_4.SetActive(false);
		coin2_5.SetActive(false);
	}

	public float getCoin1XPosition() {
		return coin1_1.transform.position.x;
	}

	public float getCoin2XPosition() {
		return coin2_1.transform.position.x;
	}

}
