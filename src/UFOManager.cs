/*
 * Controls the player's UFO during a run. Each frame it reads a mouse click in the Windows editor
 * or the first new touch on Android: the left half of the screen abducts the object under the UFO
 * or catches a revealed coin, the right half tweens the UFO one step right, after which the camera
 * follows. The flags canMove, canAbduct and canCatchCoin gate that cycle, and an abduction blocks
 * movement until a cow reaches the UFO. Trigger contacts score cows, end the run on barrels and
 * recycle floor and pickable sections; tween durations shrink with incrementUFOSpeed and carry
 * from destroyUFO into reviveUFO.
 */
using UnityEngine;
using DG.Tweening;

public class UFOManager : MonoBehaviour {

	public Camera mainCamera;

	public GameObject UFOBeam;
	public GameObject UFOExplosion;

	public GameObject[] pickableElements1;
	public GameObject[] pickableElements2;

	/// <summary>
	/// Camera size in pixels, cached in Start and used to split input into halves and exclude the
	/// HUD strip.
	/// </summary>
	private float screenWidth = 0;
	private float screenHeight = 0;

	/// <summary>
	/// Step length in world units; abduction and coin checks compare x positions exactly, so
	/// targets match only where steps land precisely on them.
	/// </summary>
	private float UFOXMovement = 2f;
	private float UFOYInitializeDuration = 0.25f;
	private float UFOExplosionDuration = 0.9f;
	/// <summary>
	/// Height in pixels of the top strip where clicks and touches are ignored, so HUD buttons do
	/// not trigger the UFO.
	/// </summary>
	private float gameHUDButtonsTouchableHeight = 100;
	private float UFOFlyAwayMovement = 5f;
	private float UFOFlyAwayDuration = 0.5f;
	/// <summary>
	/// Saved durations, written by destroyUFO and applied by reviveUFO.
	/// </summary>
	private float reviveUFOXMovementDuration = 0.16f;
	private float reviveAbductionDuration = 0.3f;
	/// <summary>
	/// Current step and abduction durations; they shrink toward their limits and resetUFOVariables
	/// sets them back to 0.16 and 0.3.
	/// </summary>
	private float UFOXMovementDuration = 0.16f;
	private float abductionDuration = 0.3f;
	private float UFOXMovementDurationDecrement = 0.01f;
	private float UFOXMovementDurationLimit = 0.1f;
	private float abductionDurationDecrement = 0.05f;
	private float abductionDurationLimit = 0.1f;

	private float UFOInitialY;

	private Vector2 UFOMainMenuPosition = new Vector2(-2, -2.6f);

	/// <summary>
	/// moveUFO clears all three gates, a finished move sets canAbduct and canMove, abductObject
	/// clears both and may set canCatchCoin, and a cow contact sets canMove again.
	/// </summary>
	private bool canAbduct = false;
	private bool canMove = false;
	private bool canCatchCoin = false;
	private bool flyAway = false;

	private const string COW_TAG = "Cow";
	private const string BARREL_TAG = "Barrel";
	private const string FLOOR_SENSOR_1_TAG = "FloorSensor1";
	private const string FLOOR_SENSOR_2_TAG = "FloorSensor2";
	private const string FLOOR_SENSOR_3_TAG = "FloorSensor3";
	private const string PICKABLE_SENSOR_1_TAG = "PickableSensor1";
	private const string PICKABLE_SENSOR_2_TAG = "PickableSensor2";

	/// <summary>
	/// Cached in Start so each move reuses one delegate.
	/// </summary>
	private TweenCallback onCompleteMoveCallback;

	void Start(){
		screenWidth = mainCamera.pixelWidth;
		screenHeight = mainCamera.pixelHeight;
		// Animation stays frozen until initializeUFO or reviveUFO sets its speed to 1.
		GetComponent<Animator> ().speed = 0f;
		onCompleteMoveCallback = onCompleteUfoMove;
	}
	
	void Update () {
		if(Application.platform == RuntimePlatform.WindowsEditor){
			if (isAvailablePCMovement ()) {
				// Example: with screenWidth 1080, a click at x 300 abducts or catches a coin and
				// one at x 700 moves; abducting wins over coin catching when both are allowed.
				if(Input.mousePosition.x > 0 && Input.mousePosition.x <= screenWidth / 2){
					if(canAbduct){
						abductObject();
					}else if(canCatchCoin){
						abductCoin();
					}
				}else if(Input.mousePosition.x > screenWidth / 2 && Input.mousePosition.x <= screenWidth){
					if(canMove){
						moveUFO();
					}
				}
			}
		}

		if(Application.platform == RuntimePlatform.Android){
			if (isAvailableAndroidMovement()) {

				// Touches above 80% of the height are also ignored; with height 1920 that limit is
				// 1536, stricter than the 1820 allowed by the HUD check.
				if(Input.GetTouch(0).position.y < screenHeight * 0.8f){
					if(Input.GetTouch(0).position.x > 0 && Input.GetTouch(0).position.x <= screenWidth / 2){
						if(canAbduct){
							abductObject();
						}else if(canCatchCoin){
							abductCoin();
						}
					}else if(Input.GetTouch(0).position.x > screenWidth / 2 && Input.GetTouch(0).position.x <= screenWidth){
						if(canMove){
							moveUFO();
						}
					}
				}
			}
		}

		// Starts a new tween every frame while set, each aiming 5 units above the current
		// position, until disableTimeUpFlyAwayUFO clears the flag.
		if (flyAway) {
			transform.DOMoveY(transform.position.y + UFOFlyAwayMovement, UFOFlyAwayDuration);
		}

	}

	/// <summary>
	/// Only a press in this frame counts, and only while the game is not paused and below the HUD
	/// strip.
	/// </summary>
	bool isAvailablePCMovement(){
		return Input.GetMouseButtonDown (0) && !GameObject.Find ("GameManager").GetComponent<GameManager> ().isGamePaused () && Input.mousePosition.y <= screenHeight - gameHUDButtonsTouchableHeight;
	}

	/// <summary>
	/// The same rule for the first touch, which must have just begun.
	/// </summary>
	bool isAvailableAndroidMovement(){
		return (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began && !GameObject.Find ("GameManager").GetComponent<GameManager> ().isGamePaused ()) && Input.GetTouch(0).position.y <= screenHeight - gameHUDButtonsTouchableHeight;
	}
		
	/// <summary>
	/// Resets scale, enables movement, drops the UFO to UFOInitialY and starts its animation and
	/// sound; durations are left unchanged.
	/// </summary>
	public void initializeUFO(){
		transform.localScale = new Vector3 (1f, 1f, 1f);
		GetComponent<BoxCollider2D>().transform.localScale = new Vector3 (1f, 1f, 1f);
		canMove = true;
		transform.DOMoveY(UFOInitialY, UFOYInitializeDuration);
		GetComponent<Animator> ().speed = 1f;
		if (GameObject.Find ("GameManager").GetComponent<GameManager> ().getIsSoundEnabled ()) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	/// <summary>
	/// Like initializeUFO, but restores the durations saved by destroyUFO so a revived run keeps
	/// the speed already reached.
	/// </summary>
	public void reviveUFO(){
		transform.localScale = new Vector3 (1f, 1f, 1f);
		GetComponent<BoxCollider2D>().transform.localScale = new Vector3 (1f, 1f, 1f);
		canMove = true;
		transform.DOMoveY(UFOInitialY, UFOYInitializeDuration);
		GetComponent<Animator> ().speed = 1f;
		UFOXMovementDuration = reviveUFOXMovementDuration;
		abductionDuration = reviveAbductionDuration;
		if (GameObject.Find ("GameManager").GetComponent<GameManager> ().getIsSoundEnabled ()) {
			GetComponent<AudioSource> ().Play ();
		}
	}

	public void placeUFOMainMenu(){
		transform.position = UFOMainMenuPosition;
	}

	/// <summary>
	/// Clears every gate so no input acts during the tween; onCompleteUfoMove reopens them.
	/// </summary>
	private void moveUFO(){
		canMove = false;
		canAbduct = false;
		canCatchCoin = false;
		transform.DOMoveX(transform.position.x + UFOXMovement, UFOXMovementDuration).OnComplete(onCompleteMoveCallback);
	}

	/// <summary>
	/// The camera moves once the UFO has landed, and abducting becomes possible only from here.
	/// </summary>
	private void onCompleteUfoMove(){
		mainCamera.GetComponent<CameraManager> ().moveCamera ();
		canAbduct = true;
		canCatchCoin = false;
		canMove = true;
	}

	/// <summary>
	/// Turns the beam on and blocks further abduction and movement. For each pair at the same index
	/// in the two pickable arrays, the element whose x equals the UFO's is pulled up to the UFO
	/// over abductionDuration, and a coin at that x is shown and made catchable.
	/// </summary>
	private void abductObject(){
		UFOBeam.SetActive (true);
		if(GameObject.Find ("GameManager").GetComponent<GameManager> ().getIsSoundEnabled()){
			UFOBeam.GetComponent<AudioSource>().Play();
		}
		canAbduct = false;
		canMove = false;
		foreach (GameObject element in pickableElements1) {
			if (element.transform.position.x == transform.position.x) {
				float coin1XPosition = GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().getCoin1XPosition ();
				if (transform.position.x == coin1XPosition) {
					GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().showCoin1 ();
					canCatchCoin = true;
				}
				element.transform.DOMoveY (transform.position.y, abductionDuration);
			}else if(pickableElements2[System.Array.IndexOf(pickableElements1, element)].transform.position.x == transform.position.x){
				float coin2XPosition = GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().getCoin2XPosition ();
				if (transform.position.x == coin2XPosition) {
					GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().showCoin2 ();
					canCatchCoin = true;
				}
				pickableElements2[System.Array.IndexOf(pickableElements1, element)].transform.DOMoveY (transform.position.y, abductionDuration);
			}
		}
	}
		
	/// <summary>
	/// Both coins are checked independently by exact x match against the UFO.
	/// </summary>
	private void abductCoin(){
		float coin1XPosition = GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().getCoin1XPosition ();
		if (transform.position.x == coin1XPosition) {
			UFOBeam.SetActive (true);
			GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().catchCoin1 ();
		}

		float coin2XPosition = GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().getCoin2XPosition ();
		if (transform.position.x == coin2XPosition) {
			UFOBeam.SetActive (true);
			GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().catchCoin2 ();
		}
	}
		
	/// <summary>
	/// Saves the current durations for reviveUFO before deactivating; a deactivated object no
	/// longer receives Update.
	/// </summary>
	public void destroyUFO(){
		reviveUFOXMovementDuration = UFOXMovementDuration;
		reviveAbductionDuration = abductionDuration;
		GetComponent<Animator> ().speed = 0f;
		UFOBeam.SetActive (false);
		this.gameObject.SetActive(false);
		canAbduct = false;
		canMove = false;
	}

	private void showUFOExplosion(){
		UFOExplosion.transform.position = new Vector3 (transform.position.x, transform.position.y);
		UFOExplosion.SetActive (true);
		if(GameObject.Find ("GameManager").GetComponent<GameManager> ().getIsSoundEnabled()){
			UFOExplosion.GetComponent<AudioSource>().Play();
		}
	}
	
	private void hideUFOExplosion(){
		UFOExplosion.SetActive (false);
	}

	/// <summary>
	/// Schedules disableTimeUpFlyAwayUFO by name after UFOFlyAwayDuration, so renaming that method
	/// breaks the call.
	/// </summary>
	public void enableTimeUpFlyAwayUFO(){
		flyAway = true;
		canMove = false;
		canAbduct = false;
		Invoke ("disableTimeUpFlyAwayUFO", UFOFlyAwayDuration);
	}

	private void disableTimeUpFlyAwayUFO(){
		flyAway = false;
		destroyUFO ();
	}

	public void disableUFOBeam(){
		UFOBeam.SetActive (false);
	}

	private void disableCollidedBarrel(Collider2D collider){
		collider.gameObject.SetActive (false);
	}

	/// <summary>
	/// Called by name through Invoke from the barrel branch, UFOExplosionDuration seconds after the
	/// crash.
	/// </summary>
	private void endGame(){
		GameObject.Find ("GameManager").GetComponent<GameManager> ().endGame (false);
		hideUFOExplosion ();
	}

	public void resetUFOVariables(){
		UFOXMovementDuration = 0.16f;
		abductionDuration = 0.3f;
	}

	/// <summary>
	/// Each call shortens both durations until they reach their limits; because the check precedes
	/// the subtraction, a value can end one decrement below its limit. Example: abduction goes 0.3,
	/// 0.25, 0.2, 0.15, about 0.1, then stops.
	/// </summary>
	public void incrementUFOSpeed(){
		if (UFOXMovementDuration > UFOXMovementDurationLimit)
			UFOXMovementDuration -= UFOXMovementDurationDecrement;
		if (abductionDuration > abductionDurationLimit)
			abductionDuration -= abductionDurationDecrement;
	}

	void OnTriggerEnter2D(Collider2D collider){
		// A cow reached the UFO: the beam turns off, the cow disappears, movement resumes, and
		// score and fuel go up.
		if (collider.gameObject.tag == COW_TAG) {
			UFOBeam.SetActive (false);
			collider.gameObject.SetActive (false);
			canMove = true;
			GameObject.Find ("GameManager").GetComponent<GameManager> ().incrementScore ();
			GameObject.Find ("FuelBar").GetComponent<FuelBarManager>().incrementFuel();
		}

		// Barrel: the UFO is destroyed, the explosion shown at its position, the barrel and coins
		// disabled, and the game ended after UFOExplosionDuration.
		if(collider.gameObject.tag == BARREL_TAG){
			mainCamera.GetComponent<CameraShake>().ShakeCamera(1.5f, 0.02f);
			if (GameObject.Find ("GameManager").GetComponent<GameManager> ().getIsVibrationEnabled ()) {
				Handheld.Vibrate ();
			}
			destroyUFO ();
			showUFOExplosion ();
			disableCollidedBarrel (collider);
			GameObject.Find ("CoinsManager").GetComponent<CoinsManager> ().disableCoins ();
			Invoke ("endGame", UFOExplosionDuration);
		}

		// Touching sensor 1 passes sensor 3's tag to moveFloor, sensor 2 passes 1 and sensor 3
		// passes 2, a fixed rotation of the three.
		if (collider.gameObject.tag == FLOOR_SENSOR_1_TAG) {
			GameObject.Find ("FloorContainer").GetComponent<FloorManager> ().moveFloor (FLOOR_SENSOR_3_TAG);
		} else if (collider.gameObject.tag == FLOOR_SENSOR_2_TAG) {
			GameObject.Find ("FloorContainer").GetComponent<FloorManager> ().moveFloor (FLOOR_SENSOR_1_TAG);
		} else if (collider.gameObject.tag == FLOOR_SENSOR_3_TAG) {
			GameObject.Find ("FloorContainer").GetComponent<FloorManager> ().moveFloor (FLOOR_SENSOR_2_TAG);
		}

		// Pickable sensors pass their own tag to the manager.
		if (collider.gameObject.tag == PICKABLE_SENSOR_1_TAG) {
			GameObject.Find ("PickableElementsContainer").GetComponent<PickableElementsManager> ().movePickableSensor (PICKABLE_SENSOR_1_TAG);
		} else if (collider.gameObject.tag == PICKABLE_SENSOR_2_TAG) {
			GameObject.Find ("PickableElementsContainer").GetComponent<PickableElementsManager> ().movePickableSensor (PICKABLE_SENSOR_2_TAG);
		}
	}
}
