/*
 * Runs the game's screen flow from a single scene object. It covers the main menu, shop, credits,
 * rate prompt, tutorial, play HUD, pause, revive offer and game over, each shown and hidden by
 * DOTween slides and scale pops measured in fractions of the camera's pixel size. Start reads
 * saved settings, high score, coins, launch count and the chosen UFO from PlayerPrefs, rolls the
 * weather and queues the menu. Button handlers then call the public methods, which hand work to
 * UFOManager, FuelBarManager, FloorManager, PickableElementsManager, AdsManager, ShopManager and
 * GPGManager. During play, incrementScore arms latches that Update reads to raise difficulty and
 * swap day and night every ten points. A run ends in endGame, which either offers one revive that
 * returns through the tutorial with the score kept, or saves score and coins and shows the game
 * over window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{	

	/// <summary>
	/// Its pixelWidth and pixelHeight are read once in Start and size every slide target below; its
	/// background color carries the sky tint.
	/// </summary>
	public Camera mainCamera;

	/// <summary>
	/// Switched on behind each overlay (tutorial, pause, game over, rate prompt) and off again when
	/// play resumes or the main menu returns.
	/// </summary>
	[Header("Blur Camera")]
	public GameObject blurCamera;

	[Header("Main Menu Elements")]
	public GameObject gameTitle;
	public GameObject playButton;
	public GameObject shopButton;
	public GameObject leaderboardButton;
	public GameObject configButton;
	public GameObject vibrationButton;
	public GameObject soundButton;
	public GameObject creditsButton;
	/// <summary>
	/// Filled from PlayerPrefs by getSavedCoins each time the main menu shows; highScoreCounter is
	/// filled the same way by getHighScore.
	/// </summary>
	public GameObject savedCoinsCounter;
	public GameObject highScoreCounter;
	public GameObject rateUsWindow;

	[Header("Game Over Elements")]
	public GameObject gameOverWindow;
	public GameObject gameOverLeaderboardButton;
	public GameObject replayButton;
	/// <summary>
	/// Activated at game over only when GPGManager.showGPGLoginButton returns true, yet it is
	/// always slid and deactivated together with the other game over buttons.
	/// </summary>
	public GameObject GPGButton;
	public GameObject mainMenuButton;
	public GameObject twitterButton;
	public GameObject gameOverFinalScoreText;
	public GameObject gameOverBestScoreText;
	public GameObject gameOverCollectedCoinsText;

	[Header("Game Elements")]
	public GameObject UFO;
	/// <summary>
	/// The six clouds are always given the same sprite together: rain cloud art or plain cloud art,
	/// set by setRain, toggleDaytime and resetToDayTime.
	/// </summary>
	public GameObject cloud1;
	public GameObject cloud2;
	public GameObject cloud3;
	public GameObject cloud4;
	public GameObject cloud5;
	public GameObject cloud6;

	[Header("HUD Elements")]
	public GameObject currentScoreText;
	public GameObject currentCoinsText;
	/// <summary>
	/// Holds the FuelBarManager that this class speeds up, starts, revives, resets and destroys
	/// over the course of a run.
	/// </summary>
	public GameObject fuelBar;
	public GameObject fuelBarFrame;
	public GameObject fuelBarBackground;
	public GameObject levelIndicator;

	[Header("Pause Elements")]
	public GameObject pauseWindow;
	public GameObject pauseCurrentScore;
	public GameObject pauseButton;
	public GameObject resumeButton;

	[Header("Shop Elements")]
	public GameObject backButton;
	public GameObject leftUFOButton;
	public GameObject rightUFOButton;
	public GameObject availableCoinsText;
	public GameObject buyUFOButton;
	public GameObject buyFacebookButton;
	public GameObject selectUFOButton;

	[Header("Revive Elements")]
	public GameObject reviveWindow;

	[Header("Credits Elements")]
	public GameObject creditsWindow;

	[Header("Tutorial Elements")]
	public GameObject tutorialAbduct;
	public GameObject tutorialMove;
	public GameObject tutorialBarrel;
	public GameObject tutorialCow;
	public GameObject tutorialSeparator;
	public GameObject tutorialHorizontalSeparator;
	public GameObject tutorialButton;

	[Header("Night Elements")]
	public GameObject nightCameraLayer;
	public GameObject fireflies;

	[Header("Rain Prefab")]
	public GameObject rainPrefab;
	public GameObject rainParticles;

	[Header("Google Analytics")]
	public GoogleAnalyticsV4 googleAnalytics;

	/// <summary>
	/// Score for the current run: raised by incrementScore and cleared by resetCurrentScoreText.
	/// The revive path never clears it, so a revived run continues from the same score.
	/// </summary>
	private int currentScoreCounter;
	private int currentCoinsCounter;
	private float screenWidth;
	private float screenHeight;
	/// <summary>
	/// Set true by hideTutorial, resumeFromPause and the revive path of closeReviveWindow; cleared
	/// by pauseGame and endGame. OnApplicationPause and isGamePaused both read it.
	/// </summary>
	private bool isAvailablePause;
	/// <summary>
	/// Limits each run to one revive. startGame and restartGame clear it and continueGame sets it.
	/// It is checked when offering the revive, when showing the banner, and when hideTutorial
	/// chooses revive or fresh start.
	/// </summary>
	private bool hasRevived;
	/// <summary>
	/// Set by showRateWindow while Start is still running, so Start skips queuing the main menu;
	/// hideRateWindow queues the menu instead.
	/// </summary>
	private bool isVisibleRateWindow;
	/// <summary>
	/// One-shot latch: incrementScore arms it and Update clears it after a level-up, so a score
	/// that stays on a multiple over many frames triggers only once.
	/// </summary>
	private bool canIncrementDifficulty;
	private bool isRaining;

	/// <summary>
	/// These key names are what is stored on the device; renaming one leaves the value saved under
	/// the old name unread.
	/// </summary>
	private const string PLAYER_PREFS_HIGH_SCORE_KEY = "highScore";
	private const string PLAYER_PREFS_SAVED_COINS_KEY = "savedCoins";
	private const string PLAYER_PREFS_SELECTED_UFO = "selectedUFO";
	private const string PLAYER_PREFS_IS_VIBRATION_ENABLED_KEY = "isVibrationEnabled";
	private const string PLAYER_PREFS_IS_SOUND_ENABLED_KEY = "isSoundEnabled";
	private const string PLAYER_PREFS_PLAYED_GAMES_KEY = "numberOfPlayedGames";
	private const string PLAYER_PREFS_X_HAS_RATED_GAME_KEY = "hasRatedGame";

	/// <summary>
	/// Compared in setUFO against the saved selectedUFO string; the first tag is also the default
	/// written on a fresh install.
	/// </summary>
	private const string UFO_1_TAG = "UFO1";
	private const string UFO_2_TAG = "UFO2";
	private const string UFO_3_TAG = "UFO3";
	private const string UFO_4_TAG = "UFO4";
	private const string UFO_5_TAG = "UFO5";
	private const string UFO_6_TAG = "UFO6";
	private const string UFO_7_TAG = "UFO7";
	private const string UFO_8_TAG = "UFO8";

	/// <summary>
	/// Filled by loadUFOAnimations from Resources; the as cast leaves a field null if the asset is
	/// missing or is another type. setUFO assigns the controller matching the chosen tag.
	/// </summary>
	private RuntimeAnimatorController UFO_1_RTA;
	private RuntimeAnimatorController UFO_2_RTA;
	private RuntimeAnimatorController UFO_3_RTA;
	private RuntimeAnimatorController UFO_4_RTA;
	private RuntimeAnimatorController UFO_5_RTA;
	private RuntimeAnimatorController UFO_6_RTA;
	private RuntimeAnimatorController UFO_7_RTA;
	private RuntimeAnimatorController UFO_8_RTA;

	/// <summary>
	/// Bound to disableReviveWindow at the end of Start and passed to OnComplete, so the revive
	/// window is deactivated when its slide-out finishes rather than on a timer.
	/// </summary>
	private TweenCallback onCompletedHideReviveWindow;

	/// <summary>
	/// Number shown on the level banner, reset to 1 by startGame and restartGame.
	/// scoreRequiredToLevelUp is the modulus Update uses: with 10, levels rise at scores 10, 20, 30
	/// and so on.
	/// </summary>
	private int currentLevelCounter = 1;
	private int scoreRequiredToLevelUp = 10;

	/// <summary>
	/// Tracks whether the vibration, sound and credits cluster is closed; disableConfigButtons also
	/// sets it, so a delayed close and a direct close agree.
	/// </summary>
	private bool isClosedConfig = true;
	private bool isVibrationEnabled = true;
	private bool isSoundEnabled = true;

	/// <summary>
	/// Same latch pattern as canIncrementDifficulty, for the day/night swap; isDaytime records
	/// which sky toggleDaytime applied last.
	/// </summary>
	private bool canChangeDaytime = true;
	private bool isDaytime = true;

	private string selectedUFO = string.Empty;
	private string textToTweet = string.Empty;
	private string urlToOpen = string.Empty;

	/// <summary>
	/// Sky tints as RGB fractions. rainDaySkyColor replaces daySkyColor whenever isRaining is set.
	/// dayNightTransitionDuration, in seconds, drives both the camera color tween and the overlay
	/// fade.
	/// </summary>
	private Color daySkyColor = new Color(0.502f, 0.694f, 1.000f);
	private Color rainDaySkyColor = new Color(0.667f, 0.722f, 0.725f);
	private Color nightSkyColor = new Color(0.075f, 0.094f, 0.384f);
	private float dayNightTransitionDuration = 1.0f;

	//---------------------------------

	void Start() {
		// Getting screen size for dynamic UI placement
		screenWidth = mainCamera.pixelWidth;
		screenHeight = mainCamera.pixelHeight;

		mainCamera.clearFlags = CameraClearFlags.Skybox;

		// Getting High Score from PlayerPrefs
		getHighScore(highScoreCounter);

		// Getting Saved Coins from PlayerPrefs
		getSavedCoins(savedCoinsCounter);

		// Getting number of played games from PlayerPrefs
		getPlayedGames();

		// The order matters here. Sound and vibration flags must be loaded before
		// getIsSoundEnabled is used below, and the animator controllers must be loaded before
		// getSelectedUFO calls setUFO.
		getConfigPreferences();
		loadUFOAnimations();
		getSelectedUFO();

		// Play music loop
		if (getIsSoundEnabled()) {
			// Plays the menu music on this object's AudioSource; startGame stops it and
			// goFromGameOverToMainMenu starts it again.
			GetComponent<AudioSource>().Play();
		}

		// getPlayedGames may already have opened the rate prompt. In that case the menu is left
		// for hideRateWindow to queue, so the two never appear together.
		if (!isVisibleRateWindow) {
			Invoke("showMainMenu", 0.25f);
		}

		// Rain is rolled after preferences load because setRain plays rain audio only when sound
		// is enabled.
		checkIfEnableRain();

		onCompletedHideReviveWindow = disableReviveWindow;
	}

	void Update() {
		// Example: incrementScore takes the score from 9 to 10 and arms the latch. On this frame
		// 10 % 10 == 0, so UFO and fuel bar speed up, the level becomes 2, the banner shows, and
		// the latch clears so later frames at 10 do nothing. Score 0 is excluded because 0 % 10 is
		// also 0.
		if (currentScoreCounter > 0 && currentScoreCounter % scoreRequiredToLevelUp == 0 && canIncrementDifficulty) {
			// Get UFOManager and call method to increment UFO velocity
			UFO.GetComponent<UFOManager>().incrementUFOSpeed();

			// Get FuelBarManager and call method to increment fuel bar velocity
			fuelBar.GetComponent<FuelBarManager>().incrementFuelBarSpeed();

			//-----------------------

			canIncrementDifficulty = false;
			currentLevelCounter++;

			// Change level text
			levelIndicator.GetComponent<Text>().text = "LEVEL " + currentLevelCounter;
			showLevelIndicator();
		}

		// change daytime
		if (currentScoreCounter != 0 && currentScoreCounter % 10 == 0 && canChangeDaytime) {
			toggleDaytime();

			//------------
			canChangeDaytime = false;
		}
	}

	/// <summary>
	/// Flips the sky according to isDaytime. Going to night: gradient component off, plain clouds,
	/// camera color tweened to night, overlay faded in, fireflies on. Going to day: the target sky
	/// and cloud art follow isRaining, the overlay fades out and fireflies go off.
	/// </summary>
	private void toggleDaytime() {
		if (isDaytime) {
			mainCamera.GetComponent<GradientBackground>().enabled = false;
			mainCamera.clearFlags = CameraClearFlags.Skybox;

			cloud1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");

			//----------------------------------
			
			mainCamera.DOColor(nightSkyColor, dayNightTransitionDuration);

			// Alpha must be zeroed before activation and before the coroutine starts, because the
			// coroutine lerps from whatever alpha it finds.
			Color newColor = new Color(1f, 1f, 1f, 0);
			nightCameraLayer.GetComponent<SpriteRenderer>().material.color = newColor;
			nightCameraLayer.SetActive(true);
			StartCoroutine(nightCameraLayerAlphaTransition(1f, dayNightTransitionDuration));

			fireflies.SetActive(true);

			isDaytime = false;
		} else {
			// The day color target follows the weather rolled for this run.
			if (isRaining) {
				mainCamera.backgroundColor = rainDaySkyColor;
				mainCamera.DOColor(rainDaySkyColor, dayNightTransitionDuration);
			} else {
				mainCamera.backgroundColor = daySkyColor;
				mainCamera.DOColor(daySkyColor, dayNightTransitionDuration);
			}

			//-------------------------------

			if (isRaining) {
				mainCamera.backgroundColor = rainDaySkyColor;

				cloud1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
				cloud2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
				cloud3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
				cloud4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
				cloud5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
				cloud6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			} else {
				mainCamera.backgroundColor = daySkyColor;

				cloud1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
				cloud2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
				cloud3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
				cloud4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
				cloud5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
				cloud6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			}

			//-----------------------------

			StartCoroutine(nightCameraLayerAlphaTransition(0f, dayNightTransitionDuration));

			fireflies.SetActive(false);

			//----------------

			isDaytime = true;
		}
	}

	/// <summary>
	/// Lerps the overlay alpha from its current value to aValue, one step per frame. t grows by
	/// Time.deltaTime / aTime, so with aTime 1 at 60 fps the fade takes about 60 frames. Because
	/// deltaTime is scaled, the fade stands still while Time.timeScale is 0.
	/// </summary>
	private IEnumerator nightCameraLayerAlphaTransition(float aValue, float aTime) {
		float alpha = nightCameraLayer.GetComponent<SpriteRenderer>().material.color.a;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
			Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
			nightCameraLayer.GetComponent<SpriteRenderer>().material.color = newColor;
			yield return null;
		}
	}

	private void checkIfEnableRain() {
		// Random.Range with int arguments excludes the upper bound, so value is 0 or 1 and each
		// call gives rain a 50% chance.
		int value = UnityEngine.Random.Range(0, 2);

		if (value == 0) {
			setRain(true);
			isRaining = true;
		} else {
			setRain(false);
			isRaining = false;
		}
	}

	/// <summary>
	/// Applies or removes rain visuals and sets the sky color at once, without a tween. Enabling
	/// activates the prefab before playing its audio and particles; disabling stops them before
	/// deactivating it. The caller sets isRaining.
	/// </summary>
	private void setRain(bool enable) {
		if (enable) {
			cloud1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");

			mainCamera.backgroundColor = rainDaySkyColor;

			rainPrefab.SetActive(enable);
			// Rain audio follows the sound preference at the moment of the roll; toggleSound stops
			// it when sound is switched off.
			if (getIsSoundEnabled()) {
				rainPrefab.GetComponent<AudioSource>().Play();
			}
			rainParticles.GetComponent<ParticleSystem>().Play();
		} else {
			cloud1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");

			mainCamera.backgroundColor = daySkyColor;

			rainParticles.GetComponent<ParticleSystem>().Stop();
			if (getIsSoundEnabled()) {
				rainPrefab.GetComponent<AudioSource>().Stop();
			}
			rainPrefab.SetActive(enable);
		}
	}

	//If we quit from game due a phone call or Android/iOS menu, we'll put pause the game and show pause window
	void OnApplicationPause(bool pauseStatus) {
		// pauseStatus is true when the app goes to the background. Requiring isAvailablePause
		// keeps menus, the revive and game over screens, and an already paused game from being
		// paused again.
		if (isAvailablePause && pauseStatus) {
			pauseGame();
		}
	}

	/// <summary>
	/// Loads all eight controllers once at startup, so later UFO changes only swap references.
	/// </summary>
	private void loadUFOAnimations() {
		UFO_1_RTA = Resources.Load("Animations/ufo_1_animation_0") as RuntimeAnimatorController;
		UFO_2_RTA = Resources.Load("Animations/ufo_2_animation_0") as RuntimeAnimatorController;
		UFO_3_RTA = Resources.Load("Animations/ufo_3_animation_0") as RuntimeAnimatorController;
		UFO_4_RTA = Resources.Load("Animations/ufo_4_animation_0") as RuntimeAnimatorController;
		UFO_5_RTA = Resources.Load("Animations/ufo_5_animation_0") as RuntimeAnimatorController;
		UFO_6_RTA = Resources.Load("Animations/ufo_6_animation_0") as RuntimeAnimatorController;
		UFO_7_RTA = Resources.Load("Animations/ufo_7_animation_0") as RuntimeAnimatorController;
		UFO_8_RTA = Resources.Load("Animations/ufo_8_animation_0") as RuntimeAnimatorController;
	}

	/// <summary>
	/// Handler for the menu's play button. It stops the menu music, resets the level and the sky to
	/// day while keeping the weather rolled on the menu, and hides the menu behind the tutorial.
	/// Play itself begins in hideTutorial. Score and coin counters are zeroed here.
	/// </summary>
	public void startGame() {
		if (getIsSoundEnabled()) {
			GetComponent<AudioSource>().Stop();
			playButton.GetComponent<AudioSource>().Play();
		}

		currentLevelCounter = 1;

		resetToDayTime();

		hasRevived = false;
		hideMainMenu();
		showTutorial();

		resetCurrentScoreText();
		resetCurrentCoinsText();
	}

	/// <summary>
	/// Replay from game over. Unlike startGame, it rolls the weather again and returns UFO and
	/// floor to their menu positions. resetToDayTime must come before checkIfEnableRain, since
	/// setRain then overwrites the clouds and sky it wrote.
	/// </summary>
	public void restartGame() {
		if (getIsSoundEnabled()) {
			replayButton.GetComponent<AudioSource>().Play();
		}

		currentLevelCounter = 1;

		resetToDayTime();
		checkIfEnableRain();

		hasRevived = false;
		animateHideGameOverElements();
		// Invoke finds the method by its name string, so renaming disableGameOverElements breaks
		// this call without a compiler error. The 0.25 s delay matches the slide-out tween.
		Invoke("disableGameOverElements", 0.25f);

		GameObject.Find("AdsManager").GetComponent<AdsManager>().hideGameOverBanner();

		UFO.GetComponent<UFOManager>().placeUFOMainMenu();
		GameObject.Find("FloorContainer").GetComponent<FloorManager>().restartFloor();

		showTutorial();

		resetCurrentScoreText();
		resetCurrentCoinsText();
	}

	/// <summary>
	/// Restores the day sky and weather-matched clouds at once, without tweens. It re-arms the
	/// day/night latch and hides the night overlay; fireflies are switched off by endGame, not
	/// here.
	/// </summary>
	private void resetToDayTime() {
		if (isRaining) {
			cloud1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");
			cloud6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_rain_cloud");

			mainCamera.backgroundColor = rainDaySkyColor;
		} else {
			cloud1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud2.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud3.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud4.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud5.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");
			cloud6.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Decoration/deco_cloud");

			mainCamera.backgroundColor = daySkyColor;
		}

		canChangeDaytime = true;
		isDaytime = true;
		nightCameraLayer.SetActive(false);
	}

	/// <summary>
	/// Accepting a revive. hasRevived must be set before closeReviveWindow(false), so that
	/// hideTutorial later calls the revive methods instead of a fresh start and no second revive is
	/// offered this run.
	/// </summary>
	public void continueGame() {
		hasRevived = true;
		closeReviveWindow(false);
	}

	public void showCreditsWindow() {
		if (getIsSoundEnabled()) {
			creditsButton.GetComponent<AudioSource>().Play();
		}

		hideMainMenu();

		enableCreditsWindow();
		// The window is activated first and slid in after 0.25 s, once the menu's own slide-out
		// has finished.
		Invoke("animateShowCreditsWindow", 0.25f);
	}

	public void hideCreditsWindow() {
		animateHideCreditsWindow();
		Invoke("disableCreditsWindow", 0.25f);
		Invoke("showMainMenu", 0.25f);
	}

	private void enableCreditsWindow() {
		creditsWindow.SetActive(true);
	}

	private void disableCreditsWindow() {
		creditsWindow.SetActive(false);
	}

	// Animate credits window elements entering menu
	private void animateShowCreditsWindow() {
		// Show Credits window
		creditsWindow.transform.DOMoveY((screenHeight*0.5f), 0.25f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Moves the window above the top edge (1.5 × height); hideCreditsWindow deactivates it 0.25 s
	/// later, as the menu starts coming back.
	/// </summary>
	private void animateHideCreditsWindow() {
		// Hide Credits window
		creditsWindow.transform.DOMoveY((screenHeight*1.5f), 0.25f).SetEase(Ease.InOutCirc);
	}

	/// <summary>
	/// Used by startGame, restartGame and the revive path. The UFO stays inactive while the
	/// tutorial shows, and hideTutorial reactivates it.
	/// </summary>
	private void showTutorial() {
		blurCamera.SetActive(true);
		UFO.SetActive(false);
		animateShowTutorial();
		enableTutorialElements();

		// CameraManager is looked up through the MainCamera tag each time, not through the
		// mainCamera field.
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraManager>().initializeCamera();
	}

	/// <summary>
	/// Slides the banner to 65% height; hideLevelIndicator then moves it to 125%, above the screen,
	/// 1.5 s later. Example: on a 1920 px tall camera the targets are 1248 and 2400.
	/// </summary>
	private void showLevelIndicator() {
		levelIndicator.transform.DOMoveY((screenHeight*0.65f), 0.25f).SetEase(Ease.OutBack);
		Invoke("hideLevelIndicator", 1.5f);
	}

	private void hideLevelIndicator() {
		levelIndicator.transform.DOMoveY((screenHeight*1.25f), 0.25f).SetEase(Ease.InOutCirc);
	}

	/// <summary>
	/// Tutorial button handler that actually starts or resumes play. Separators are hidden at once;
	/// the other tutorial elements are hidden after their 0.25 s shrink. Pickable elements are
	/// placed again every time, on a revive too.
	/// </summary>
	public void hideTutorial() {
		blurCamera.SetActive(false);

		UFO.SetActive(true);
		animateHideTutorial();
		tutorialSeparator.SetActive(false);
		tutorialHorizontalSeparator.SetActive(false);
		Invoke("disableTutorialElements", 0.25f);

		// Invoke PickableElementsPlacement method, to restart all elements
		GameObject.Find("PickableElementsContainer").GetComponent<PickableElementsManager>().placeElements();

		// Show HUD
		showHUD();

		// hasRevived chooses between a fresh start and the revive methods of UFOManager and
		// FuelBarManager.
		if (!hasRevived) {
			// Initialize UFO
			UFO.GetComponent<UFOManager>().initializeUFO();

			// Invoke method to start Fuel counter
			fuelBar.GetComponent<FuelBarManager>().startFuelCounter();
		} else {
			UFO.GetComponent<UFOManager>().reviveUFO();
			fuelBar.GetComponent<FuelBarManager>().reviveFuelCounter();
		}

		// The game is available to be paused
		isAvailablePause = true;
	}

	//----------------------

	// Animate tutorial elements entering menu
	private void animateShowTutorial() {
		// Show tutorial abduct
		tutorialAbduct.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);

		// Show tutorial move
		tutorialMove.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);

		// Show tutorial cow
		tutorialCow.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);

		// Show tutorial barrel
		tutorialBarrel.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Shrinks each element to scale 0, while animateShowTutorial grows it back to 1, so a hidden
	/// tutorial element always has scale 0.
	/// </summary>
	private void animateHideTutorial() {
		// Hide tutorial abduct
		tutorialAbduct.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);

		// Hide tutorial move
		tutorialMove.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);

		// Hide tutorial cow
		tutorialCow.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);

		// Hide tutorial barrel
		tutorialBarrel.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);
	}

	/// <summary>
	/// Separators are enabled here but disabled directly in hideTutorial, not in
	/// disableTutorialElements.
	/// </summary>
	private void enableTutorialElements() {
		tutorialAbduct.SetActive(true);
		tutorialMove.SetActive(true);
		tutorialCow.SetActive(true);
		tutorialBarrel.SetActive(true);
		tutorialHorizontalSeparator.SetActive(true);
		tutorialSeparator.SetActive(true);
		tutorialButton.SetActive(true);
	}

	private void disableTutorialElements() {
		tutorialAbduct.SetActive(false);
		tutorialMove.SetActive(false);
		tutorialCow.SetActive(false);
		tutorialBarrel.SetActive(false);
		tutorialButton.SetActive(false);
	}

	/// <summary>
	/// tutorialAbduct serves as the marker. It is deactivated 0.25 s after hideTutorial, so this
	/// still returns true during the shrink animation.
	/// </summary>
	public bool isVisibleTutorial() {
		return tutorialAbduct.activeSelf;
	}
		
	/// <summary>
	/// Finishes a run. closeReviveWindow also calls it with true when a revive is declined, which
	/// steers showGameOverMenu to its save-and-show branch.
	/// </summary>
	public void endGame(bool hasClosedFromButton) {
		fireflies.SetActive(false);

		// Hide all pickable elements
		GameObject.Find("PickableElementsContainer").GetComponent<PickableElementsManager>().hidePickableElements();

		// The fuel bar keeps its speed for a revive before showGameOverMenu resets it.
		fuelBar.GetComponent<FuelBarManager>().destroyTimeBar();
		showGameOverMenu(hasClosedFromButton);
		hideHUD();

		// Cleared last so OnApplicationPause cannot open the pause window over the revive or game
		// over screens.
		isAvailablePause = false;
	}

	/// <summary>
	/// Returns from game over to the menu. It restarts the music, clears the blur, slides out the
	/// game over window and resets the score text; the coins text keeps its value until the next
	/// start. It also resets the sky, rolls the weather again, and puts UFO, camera and floor back
	/// in their menu state.
	/// </summary>
	public void goFromGameOverToMainMenu() {
		if (getIsSoundEnabled()) {
			GetComponent<AudioSource>().Play();
			mainMenuButton.GetComponent<AudioSource>().Play();
		}

		blurCamera.SetActive(false);

		animateHideGameOverElements();
		Invoke("disableGameOverElements", 0.25f);
		resetCurrentScoreText();

		resetToDayTime();
		checkIfEnableRain();

		showMainMenu();

		UFO.SetActive(true);
		UFO.GetComponent<UFOManager>().placeUFOMainMenu();
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraManager>().restartCamera();
		GameObject.Find("FloorContainer").GetComponent<FloorManager>().restartFloor();
	}

	//----------------------

	public void incrementScore() {
		currentScoreCounter++;
		currentScoreText.GetComponent<Text>().text = string.Empty + currentScoreCounter;
		currentScoreText.transform.DOScale(2.5f, 0.075f);
		currentScoreText.transform.DOScale(2.0f, 0.075f).SetDelay(0.075f);

		canIncrementDifficulty = true;
		canChangeDaytime = true;
	}

	private void resetCurrentScoreText() {
		currentScoreCounter = 0;
		currentScoreText.GetComponent<Text>().text = string.Empty + currentScoreCounter;
	}

	/// <summary>
	/// quantity is added as given, with no clamp; the pop goes 2 → 1.5. The run total reaches the
	/// stored coins only through saveCoins at game over.
	/// </summary>
	public void incrementCurrentCoins(int quantity) {
		currentCoinsCounter += quantity;
		currentCoinsText.GetComponent<Text>().text = string.Empty + currentCoinsCounter;
		currentCoinsText.transform.DOScale(2f, 0.075f);
		currentCoinsText.transform.DOScale(1.5f, 0.075f).SetDelay(0.075f);
	}

	private void resetCurrentCoinsText() {
		currentCoinsCounter = 0;
		currentCoinsText.GetComponent<Text>().text = string.Empty + currentCoinsCounter;
	}

	/// <summary>
	/// An open config cluster is moved and deactivated at once; disableConfigButtons also marks it
	/// closed. The menu then slides out and is deactivated after 0.25 s.
	/// </summary>
	private void hideMainMenu() {
		if (!isClosedConfig) {
			animateHideConfigButtons();
			disableConfigButtons();
		}

		animateHideMainMenu();
		Invoke("disableMainMenuElements", 0.25f);
	}

	/// <summary>
	/// Refreshes the stored counters and hides any game over banner. It activates the elements now
	/// and starts their slide-in 0.25 s later, after the previous screen's 0.25 s exit has ended.
	/// </summary>
	private void showMainMenu() {
		// Getting High Score on main menu
		getHighScore(highScoreCounter);

		// Getting Saved Coins on main menu
		getSavedCoins(savedCoinsCounter);

		// Hide ad on game over banner
		GameObject.Find("AdsManager").GetComponent<AdsManager>().hideGameOverBanner();

		Invoke("animateShowMainMenu", 0.25f);
		enableMainMenuElements();
	}

	//----------

	// Animate main menu elements entering menu
	private void animateShowMainMenu() {
		// Show Shop button
		shopButton.transform.DOMoveY((screenHeight*0.1f), 0.25f).SetEase(Ease.OutBack);

		// Show Leaderboard button
		leaderboardButton.transform.DOMoveY((screenHeight*0.1f), 0.25f).SetEase(Ease.OutBack);

		// Show Config button
		configButton.transform.DOMoveY((screenHeight*0.1f), 0.25f).SetEase(Ease.OutBack);

		// Show Play button
		playButton.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);

		// Show current coins counter
		savedCoinsCounter.transform.DOScale(1.5f, 0.25f).SetEase(Ease.OutBack);

		// Show highscore counter
		highScoreCounter.transform.DOScale(1.5f, 0.25f).SetEase(Ease.OutBack);

		// show game title
		gameTitle.transform.DOMoveY((screenHeight*0.72f), 0.25f).SetEase(Ease.OutBack);
	}

	// Animate main menu elements leaving menu
	private void animateHideMainMenu() {
		// Hide Shop button
		shopButton.transform.DOMoveY((screenHeight*-0.2f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide Leaderboard button
		leaderboardButton.transform.DOMoveY((screenHeight*-0.2f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide Config button
		configButton.transform.DOMoveY((screenHeight*-0.2f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide Play button
		playButton.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);

		// Hide saved coins counter
		savedCoinsCounter.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);

		// Hide highscore counter
		highScoreCounter.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);

		// hide game title
		gameTitle.transform.DOMoveY((screenHeight*1.25f), 0.25f).SetEase(Ease.InOutCirc);
	}

	//-----------

	private void enableMainMenuElements() {
		// The element list here must match disableMainMenuElements; the config buttons are handled
		// separately.
		gameTitle.SetActive(true);
		playButton.SetActive(true);
		shopButton.SetActive(true);
		leaderboardButton.SetActive(true);
		configButton.SetActive(true);
		savedCoinsCounter.SetActive(true);
		highScoreCounter.SetActive(true);
	}

	private void disableMainMenuElements() {
		gameTitle.SetActive(false);
		playButton.SetActive(false);
		shopButton.SetActive(false);
		leaderboardButton.SetActive(false);
		configButton.SetActive(false);
		savedCoinsCounter.SetActive(false);
		highScoreCounter.SetActive(false);
	}

	/// <summary>
	/// Resets UFO and fuel bar state first, then either offers a revive or finishes the run. The
	/// revive window needs three things: AdsManager reports a loaded revive video, no revive has
	/// been used this run, and the end did not come from the revive window's close button.
	/// Otherwise high score and coins are saved and the game over window is filled and shown.
	/// </summary>
	private void showGameOverMenu(bool hasClosedFromButton) {
		blurCamera.SetActive(true);

		UFO.GetComponent<UFOManager>().resetUFOVariables();
		fuelBar.GetComponent<FuelBarManager>().resetFuelBarVariables();

		// Example: on the first death with a video loaded the revive window opens and nothing is
		// saved yet. Declining calls endGame(true), which reaches this check with
		// hasClosedFromButton true and goes to the save branch. Accepting and then dying again
		// finds hasRevived true: save branch, with no banner.
		if (GameObject.Find("AdsManager").GetComponent<AdsManager>().isLoadedReviveVideo() && !hasRevived && !hasClosedFromButton) {
			enableReviveWindow();
			animateShowReviveWindow();
			GameObject.Find("AdsManager").GetComponent<AdsManager>().startReviveTimer();
		} else {
			// Save high score on player prefs and submit it to the leaderboard
			saveHighScore();

			// Save collected coins on player prefs
			saveCoins();

			// Show game over banner
			if (!hasRevived) {
				GameObject.Find("AdsManager").GetComponent<AdsManager>().showGameOverBanner();
			}

			// Set texts of game over window
			gameOverFinalScoreText.GetComponent<Text>().text = string.Empty + currentScoreCounter;
			gameOverCollectedCoinsText.GetComponent<Text>().text = string.Empty + currentCoinsCounter;
			// Read after saveHighScore, so it already includes this run's score if it was a new
			// best.
			gameOverBestScoreText.GetComponent<Text>().text = string.Empty + PlayerPrefs.GetInt(PLAYER_PREFS_HIGH_SCORE_KEY);

			enableGameOverElements();
			animateShowGameOverElements();
		}
	}

	private void enableGameOverElements() {
		gameOverWindow.SetActive(true);
		gameOverLeaderboardButton.SetActive(true);
		replayButton.SetActive(true);

		GPGManager GPG = GameObject.Find("GPGManager").GetComponent<GPGManager>();
		if (GPG.showGPGLoginButton()) {
			GPGButton.SetActive(true);
		}

		mainMenuButton.SetActive(true);
		twitterButton.SetActive(true);
	}

	private void disableGameOverElements() {
		gameOverWindow.SetActive(false);
		gameOverLeaderboardButton.SetActive(false);
		replayButton.SetActive(false);
		GPGButton.SetActive(false);
		mainMenuButton.SetActive(false);
		twitterButton.SetActive(false);
	}

	/// <summary>
	/// Window at 65% height, leaderboard and replay at 45%, GPG at 30%. The main menu and share
	/// buttons slide in horizontally to 5% and 95% of the width.
	/// </summary>
	private void animateShowGameOverElements() {
		// Show game over window
		gameOverWindow.transform.DOMoveY((screenHeight*0.65f), 0.25f).SetEase(Ease.OutBack);

		// Show game leaderboards button
		gameOverLeaderboardButton.transform.DOMoveY((screenHeight*0.45f), 0.25f).SetEase(Ease.OutBack);

		// Show replay button
		replayButton.transform.DOMoveY((screenHeight*0.45f), 0.25f).SetEase(Ease.OutBack);

		// Show GPG button
		GPGButton.transform.DOMoveY((screenHeight*0.3f), 0.25f).SetEase(Ease.OutBack);

		// Show main menu button
		mainMenuButton.transform.DOMoveX((screenWidth*0.05f), 0.25f);

		// Show twitter button
		twitterButton.transform.DOMoveX((screenWidth*0.95f), 0.25f);
	}

	/// <summary>
	/// Exit targets lie beyond the screen edges: above the top for the vertical slides, left of 0
	/// and right of full width for the side buttons.
	/// </summary>
	private void animateHideGameOverElements() {
		// Hide game over window
		gameOverWindow.transform.DOMoveY((screenHeight*1.3f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide game leaderboards button
		gameOverLeaderboardButton.transform.DOMoveY((screenHeight*1.2f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide replay button
		replayButton.transform.DOMoveY((screenHeight*1.2f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide GPG button
		GPGButton.transform.DOMoveY((screenHeight*1.1f), 0.25f).SetEase(Ease.OutBack);

		// Hide main menu button
		mainMenuButton.transform.DOMoveX((screenWidth*-0.1f), 0.25f);

		// Hide twitter button
		twitterButton.transform.DOMoveX((screenWidth*1.1f), 0.25f);
	}

	private void enableReviveWindow() {
		reviveWindow.SetActive(true);
	}

	private void disableReviveWindow() {
		reviveWindow.SetActive(false);
	}

	private void animateShowReviveWindow() {
		if (getIsSoundEnabled()) {
			reviveWindow.GetComponent<AudioSource>().Play();
		}
		reviveWindow.transform.DOMoveY((screenHeight*0.5f), 0.25f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// OnComplete runs the cached callback, so the window is deactivated exactly when the slide
	/// ends.
	/// </summary>
	private void animateHideReviveWindow() {
		reviveWindow.transform.DOMoveY((screenHeight*1.2f), 0.25f).SetEase(Ease.InOutCirc).OnComplete(onCompletedHideReviveWindow);
	}

	/// <summary>
	/// The revive window has two exits. With true (close button), AdsManager is told the window is
	/// gone and the run ends through endGame. With false (from continueGame), any game over window
	/// slides out, time is unfrozen, UFO and floor return to start, and the tutorial reopens; its
	/// button resumes play with the revive methods.
	/// </summary>
	public void closeReviveWindow(bool hasClosedFromButton) {
		animateHideReviveWindow();

		if (hasClosedFromButton) {
			GameObject.Find("AdsManager").GetComponent<AdsManager>().setInvisibleReviveWindow();
			endGame(hasClosedFromButton);
		} else {
			if (gameOverWindow.activeSelf) {
				animateHideGameOverElements();
			}

			//--
			if (isGamePaused()) {
				hidePauseElements();
				Time.timeScale = 1;

				isAvailablePause = true;
			}

			UFO.GetComponent<UFOManager>().placeUFOMainMenu();
			GameObject.Find("FloorContainer").GetComponent<FloorManager>().restartFloor();

			showTutorial();
			isAvailablePause = true;
		}
	}

	//--------------------

	private void showHUD() {
		// showHUD and hideHUD toggle the same six objects; pauseGame and endGame hide them, and
		// hideTutorial and resumeFromPause show them.
		currentScoreText.SetActive(true);
		currentCoinsText.SetActive(true);
		fuelBar.SetActive(true);
		fuelBarFrame.SetActive(true);
		fuelBarBackground.SetActive(true);
		pauseButton.SetActive(true);
	}

	private void hideHUD() {
		currentScoreText.SetActive(false);
		currentCoinsText.SetActive(false);
		fuelBar.SetActive(false);
		fuelBarFrame.SetActive(false);
		fuelBarBackground.SetActive(false);
		pauseButton.SetActive(false);
	}

	/// <summary>
	/// Hides the menu and the UFO, activates the shop controls now and slides them in after 0.25 s.
	/// ShopManager then fills the coin text and shows the UFO lineup.
	/// </summary>
	public void showShopFromMainMenu() {
		if (getIsSoundEnabled()) {
			shopButton.GetComponent<AudioSource>().Play();
		}

		hideMainMenu();
		Invoke("disableMainMenuElements", 0.25f);
		UFO.SetActive(false);

		Invoke("animateShowShop", 0.25f);
		enableShopElements();

		GameObject.Find("ShopManager").GetComponent<ShopManager>().getSavedCoins(availableCoinsText);
		GameObject.Find("ShopManager").GetComponent<ShopManager>().showUFOs();
	}

	/// <summary>
	/// getSelectedUFO reloads the saved choice, which the shop may have changed, and applies it
	/// through setUFO before the UFO is shown. The 0.5 s delays give the 0.25 s shop slide-out time
	/// to finish.
	/// </summary>
	public void showMainMenuFromShop() {
		if (getIsSoundEnabled()) {
			backButton.GetComponent<AudioSource>().Play();
		}

		getSelectedUFO();
		UFO.SetActive(true);
		animateHideShop();
		Invoke("disableShopElements", 0.5f);
		Invoke("showMainMenu", 0.5f);

		GameObject.Find("ShopManager").GetComponent<ShopManager>().hideUFOs();
	}

	private void enableShopElements() {
		backButton.SetActive(true);
		leftUFOButton.SetActive(true);
		rightUFOButton.SetActive(true);
		availableCoinsText.SetActive(true);
		buyUFOButton.SetActive(true);
		buyFacebookButton.SetActive(true);
		selectUFOButton.SetActive(true);
	}

	private void disableShopElements() {
		backButton.SetActive(false);
		leftUFOButton.SetActive(false);
		rightUFOButton.SetActive(false);
		availableCoinsText.SetActive(false);
		buyUFOButton.SetActive(false);
		buyFacebookButton.SetActive(false);
		selectUFOButton.SetActive(false);
	}

	// Animate shop elements entering menu
	private void animateShowShop() {
		// Show back button
		backButton.transform.DOMoveX((screenWidth*0.05f), 0.25f);

		// Show left UFO button
		leftUFOButton.transform.DOMoveX((screenWidth*0.2f), 0.25f);

		// Show right UFO button
		rightUFOButton.transform.DOMoveX((screenWidth*0.8f), 0.25f);

		// Show available coins counter
		availableCoinsText.transform.DOMoveY((screenHeight*0.97f), 0.25f);

		// Show buy UFO button
		buyUFOButton.transform.DOMoveY((screenHeight*0.13f), 0.25f);

		// Show facebook button
		buyFacebookButton.transform.DOMoveY((screenHeight*0.13f), 0.25f);

		// Show select UFO button
		selectUFOButton.transform.DOMoveY((screenHeight*0.13f), 0.25f);
	}

	// Animate shop elements leaving menu
	private void animateHideShop() {
		// Hide back button
		backButton.transform.DOMoveX((screenWidth*-0.06f), 0.25f);

		// Hide left UFO button
		leftUFOButton.transform.DOMoveX((screenWidth*-0.2f), 0.25f);

		// Hide right UFO button
		rightUFOButton.transform.DOMoveX((screenWidth*1.2f), 0.25f);

		// Hide available coins counter
		availableCoinsText.transform.DOMoveY((screenHeight*1.3f), 0.25f);

		// Hide buy UFO button
		buyUFOButton.transform.DOMoveY((screenHeight*-0.2f), 0.25f);

		// Hide facebook button
		buyFacebookButton.transform.DOMoveY((screenHeight*-0.2f), 0.25f);

		// Hide select UFO button
		selectUFOButton.transform.DOMoveY((screenHeight*-0.2f), 0.25f);
	}

	private void showPauseElements() {
		pauseWindow.SetActive(true);
		resumeButton.SetActive(true);
	}

	private void hidePauseElements() {
		pauseWindow.SetActive(false);
		resumeButton.SetActive(false);
	}

	/// <summary>
	/// Returns the inverse of isAvailablePause, so it is also true on menus, during the tutorial
	/// before play starts, and at game over.
	/// </summary>
	public bool isGamePaused() {
		return !isAvailablePause;
	}

	/// <summary>
	/// Writes the score onto the pause window and freezes scaled time with timeScale 0, which also
	/// stops Time.deltaTime-driven motion until resumeFromPause sets it back to 1.
	/// </summary>
	public void pauseGame() {
		hideHUD();

		pauseCurrentScore.GetComponent<Text>().text = "SCORE: " + currentScoreCounter;

		showPauseElements();

		Time.timeScale = 0;
		isAvailablePause = false;
		blurCamera.SetActive(true);
	}

	public void resumeFromPause() {
		hidePauseElements();
		showHUD();

		Time.timeScale = 1;
		isAvailablePause = true;
		blurCamera.SetActive(false);
	}

	/// <summary>
	/// Toggles the settings cluster. Opening activates the buttons, then slides them up; closing
	/// slides them down and deactivates them 0.25 s later.
	/// </summary>
	public void showConfigButtons() {
		if (getIsSoundEnabled()) {
			configButton.GetComponent<AudioSource>().Play();
		}

		if (isClosedConfig) {
			enableConfigButtons();
			animateShowConfigButtons();
			isClosedConfig = false;
		} else {
			animateHideConfigButtons();
			Invoke("disableConfigButtons", 0.25f);
			isClosedConfig = true;
		}
	}

	/// <summary>
	/// Sprites are picked from the in-memory flags each time the cluster opens, so they always
	/// match the current preferences.
	/// </summary>
	private void enableConfigButtons() {
		vibrationButton.SetActive(true);
		soundButton.SetActive(true);
		creditsButton.SetActive(true);

		if (isVibrationEnabled) {
			vibrationButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_vibration_enabled_button");
		} else {
			vibrationButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_vibration_disabled_button");
		}

		if (isSoundEnabled) {
			soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_sound_enabled_button");
		} else {
			soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_sound_disabled_button");
		}
	}

	/// <summary>
	/// Vibrates once when switching on, then saves the new flag under its key.
	/// </summary>
	public void toggleVibration() {
		if (isVibrationEnabled) {
			isVibrationEnabled = false;
			vibrationButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_vibration_disabled_button");
		} else {
			isVibrationEnabled = true;
			Handheld.Vibrate();
			vibrationButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_vibration_enabled_button");
		}
		PlayerPrefsX.SetBool(PLAYER_PREFS_IS_VIBRATION_ENABLED_KEY, isVibrationEnabled);
	}

	/// <summary>
	/// Switching off stops both the music and the rain audio. Switching on restarts only the music
	/// on this object.
	/// </summary>
	public void toggleSound() {
		if (isSoundEnabled) {
			isSoundEnabled = false;
			GetComponent<AudioSource>().Stop();
			rainPrefab.GetComponent<AudioSource>().Stop();
			soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_sound_disabled_button");
		} else {
			isSoundEnabled = true;
			GetComponent<AudioSource>().Play();
			soundButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/main_menu_sound_enabled_button");
		}
		PlayerPrefsX.SetBool(PLAYER_PREFS_IS_SOUND_ENABLED_KEY, isSoundEnabled);
	}

	public bool getIsVibrationEnabled() {
		return isVibrationEnabled;
	}

	public bool getIsSoundEnabled() {
		return isSoundEnabled;
	}

	/// <summary>
	/// Also resets isClosedConfig, so a call from hideMainMenu leaves the toggle state consistent.
	/// </summary>
	private void disableConfigButtons() {
		vibrationButton.SetActive(false);
		soundButton.SetActive(false);
		creditsButton.SetActive(false);
		isClosedConfig = true;
	}

	//-------------------

	private void animateShowConfigButtons() {
		// Show vibration button
		vibrationButton.transform.DOMoveY((screenHeight*0.18f), 0.25f).SetEase(Ease.OutBack);

		// Show sound button
		soundButton.transform.DOMoveY((screenHeight*0.25f), 0.25f).SetEase(Ease.OutBack);

		// Show credits button
		creditsButton.transform.DOMoveY((screenHeight*0.32f), 0.25f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// All three buttons collapse to 10% height, where the config button rests, before they are
	/// deactivated.
	/// </summary>
	private void animateHideConfigButtons() {
		// Hide vibration button
		vibrationButton.transform.DOMoveY((screenHeight*0.1f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide sound button
		soundButton.transform.DOMoveY((screenHeight*0.1f), 0.25f).SetEase(Ease.InOutCirc);

		// Hide credits button
		creditsButton.transform.DOMoveY((screenHeight*0.1f), 0.25f).SetEase(Ease.InOutCirc);
	}

	//-------------------

	private void getHighScore(GameObject counter) {
		// On a first launch the key is created with 0 and the counter's text is left as the scene
		// set it; getSavedCoins follows the same pattern.
		if (PlayerPrefs.HasKey(PLAYER_PREFS_HIGH_SCORE_KEY)) {
			int value = PlayerPrefs.GetInt(PLAYER_PREFS_HIGH_SCORE_KEY);
			counter.GetComponent<Text>().text = string.Empty + value;
		} else {
			PlayerPrefs.SetInt(PLAYER_PREFS_HIGH_SCORE_KEY, 0);
		}
	}

	private void getSavedCoins(GameObject counter) {
		if (PlayerPrefs.HasKey(PLAYER_PREFS_SAVED_COINS_KEY)) {
			int value = PlayerPrefs.GetInt(PLAYER_PREFS_SAVED_COINS_KEY);
			counter.GetComponent<Text>().text = string.Empty + value;
		} else {
			PlayerPrefs.SetInt(PLAYER_PREFS_SAVED_COINS_KEY, 0);
		}
	}

	/// <summary>
	/// Counts launches and is called once from Start. A first launch writes 1 and a not-rated flag;
	/// later launches add one. Example: stored 4 becomes 5, and the rate window opens if not rated.
	/// It opens again at 10 and 20 until openPlayStoreGameEntry marks the game rated.
	/// </summary>
	private void getPlayedGames() {
		if (PlayerPrefs.HasKey(PLAYER_PREFS_PLAYED_GAMES_KEY)) {
			int value = PlayerPrefs.GetInt(PLAYER_PREFS_PLAYED_GAMES_KEY);
			bool hasRatedGame = PlayerPrefsX.GetBool(PLAYER_PREFS_X_HAS_RATED_GAME_KEY);
			value++;
			PlayerPrefs.SetInt(PLAYER_PREFS_PLAYED_GAMES_KEY, value);

			// Mostrar ventada para puntuar
			if (value == 5 || value == 10 || value == 20) {
				if (!hasRatedGame) {
					showRateWindow();
				}
			}
		} else {
			PlayerPrefs.SetInt(PLAYER_PREFS_PLAYED_GAMES_KEY, 1);
			PlayerPrefsX.SetBool(PLAYER_PREFS_X_HAS_RATED_GAME_KEY, false);
		}
	}

	//-------------------

	private void showRateWindow() {
		// Start checks this flag right afterwards to hold back the main menu.
		isVisibleRateWindow = true;
		blurCamera.SetActive(true);
		rateUsWindow.SetActive(true);
		rateUsWindow.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Deactivation and the menu return both wait 0.25 s, the length of the shrink tween.
	/// </summary>
	public void hideRateWindow() {
		isVisibleRateWindow = false;
		blurCamera.SetActive(false);
		rateUsWindow.transform.DOScale(0f, 0.25f).SetEase(Ease.InOutCirc);
		Invoke("setInactiveRateWindow", 0.25f);
		Invoke("showMainMenu", 0.25f);
	}

	private void setInactiveRateWindow() {
		rateUsWindow.SetActive(false);
	}

	/// <summary>
	/// hideRateWindow at the end also queues the main menu.
	/// </summary>
	public void openPlayStoreGameEntry() {
		string gameUrl = "https://play.google.com/store/apps/details?id=com.pelvora.alienthief";

		// Evitar que la pregunta se muestre mas veces
		PlayerPrefsX.SetBool(PLAYER_PREFS_X_HAS_RATED_GAME_KEY, true);

		//-----------------

		// Abrir ficha del juego en Play Store
		Application.OpenURL(gameUrl);

		//-----------------

		// Ocultar ventana para puntuar
		hideRateWindow();
	}

	//------------------

	public void saveHighScore() {
		// Keeps the larger of the stored and current score. The leaderboard submission below sends
		// the current score every time, whether it is a new best or not.
		if (PlayerPrefs.HasKey(PLAYER_PREFS_HIGH_SCORE_KEY)) {
			int oldHighScore = PlayerPrefs.GetInt(PLAYER_PREFS_HIGH_SCORE_KEY);
			if (currentScoreCounter > oldHighScore) {
				PlayerPrefs.SetInt(PLAYER_PREFS_HIGH_SCORE_KEY, currentScoreCounter);
			}
		} else {
			PlayerPrefs.SetInt(PLAYER_PREFS_HIGH_SCORE_KEY, currentScoreCounter);
		}

		// Submit new score on leaderboards
		GameObject.Find("GPGManager").GetComponent<GPGManager>().submitScoreOnLeaderboard(currentScoreCounter);
	}

	/// <summary>
	/// Adds the run's coins to the stored total. Example: stored 120 plus 15 collected this run
	/// gives 135.
	/// </summary>
	public void saveCoins() {
		if (PlayerPrefs.HasKey(PLAYER_PREFS_SAVED_COINS_KEY)) {
			int currentCoins = PlayerPrefs.GetInt(PLAYER_PREFS_SAVED_COINS_KEY);
			currentCoins += currentCoinsCounter;
			PlayerPrefs.SetInt(PLAYER_PREFS_SAVED_COINS_KEY, currentCoins);
		} else {
			PlayerPrefs.SetInt(PLAYER_PREFS_SAVED_COINS_KEY, currentCoinsCounter);
		}
	}

	/// <summary>
	/// A fresh install stores UFO_1_TAG first and reads it back, so selectedUFO always holds the
	/// stored value before setUFO runs.
	/// </summary>
	private void getSelectedUFO() {
		if (PlayerPrefs.HasKey(PLAYER_PREFS_SELECTED_UFO)) {
			selectedUFO = PlayerPrefs.GetString(PLAYER_PREFS_SELECTED_UFO);
		} else {
			PlayerPrefs.SetString(PLAYER_PREFS_SELECTED_UFO, UFO_1_TAG);
			selectedUFO = PlayerPrefs.GetString(PLAYER_PREFS_SELECTED_UFO);
		}

		setUFO();
	}

	/// <summary>
	/// A missing key defaults to true for both vibration and sound, and the default is written so
	/// later launches take the stored branch.
	/// </summary>
	private void getConfigPreferences() {
		if (PlayerPrefs.HasKey(PLAYER_PREFS_IS_VIBRATION_ENABLED_KEY)) {
			isVibrationEnabled = PlayerPrefsX.GetBool(PLAYER_PREFS_IS_VIBRATION_ENABLED_KEY);
		} else {
			PlayerPrefsX.SetBool(PLAYER_PREFS_IS_VIBRATION_ENABLED_KEY, true);
			isVibrationEnabled = PlayerPrefsX.GetBool(PLAYER_PREFS_IS_VIBRATION_ENABLED_KEY);
		}

		if (PlayerPrefs.HasKey(PLAYER_PREFS_IS_SOUND_ENABLED_KEY)) {
			isSoundEnabled = PlayerPrefsX.GetBool(PLAYER_PREFS_IS_SOUND_ENABLED_KEY);
		} else {
			PlayerPrefsX.SetBool(PLAYER_PREFS_IS_SOUND_ENABLED_KEY, true);
			isSoundEnabled = PlayerPrefsX.GetBool(PLAYER_PREFS_IS_SOUND_ENABLED_KEY);
		}
	}

	/// <summary>
	/// Swaps sprite and animator controller together. Any string that matches none of the tags
	/// falls to the default case, the first UFO.
	/// </summary>
	private void setUFO() {
		switch (selectedUFO) {
			case UFO_1_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_1");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_1_RTA;
				break;
			case UFO_2_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_2");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_2_RTA;
				break;
			case UFO_3_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_3");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_3_RTA;
				break;
			case UFO_4_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_4");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_4_RTA;
				break;
			case UFO_5_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_5");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_5_RTA;
				break;
			case UFO_6_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_6");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_6_RTA;
				break;
			case UFO_7_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_7");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_7_RTA;
				break;
			case UFO_8_TAG:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_8");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_8_RTA;
				break;
			default:
				UFO.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UFOs/ufo_1");
				UFO.GetComponent<Animator>().runtimeAnimatorController  = UFO_1_RTA;
				break;
		}
	}
		
	//---------------

	public void shareScoreOnTwitter() {
		textToTweet = "HOLY COW! I've just abducted " + currentScoreCounter + " cows in #AlienThief! Can you beat me?" + " " + "@PelvoRa" + " " + "https://play.google.com/store/apps/details?id=com.pelvora.alienthief";

		urlToOpen = "http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(textToTweet) + "&lang=" + WWW.EscapeURL("EN");

		Application.OpenURL(urlToOpen);
	}

	//---------------
	
	public void openTwitterPelvoRa() {
		string twitterUrl = "http://twitter.com/pelvora";

		Application.OpenURL(twitterUrl);
	}

	/// <summary>
	/// Opens the page through the Facebook app's link scheme when its Android package is installed;
	/// otherwise the web page opens in the browser.
	/// </summary>
	public void openFacebookPelvoRa() {
		if (checkPackageAppIsPresent("com.facebook.katana")) {
			Application.OpenURL ("fb://page/100000000000000");
		} else {
			Application.OpenURL ("https://www.facebook.com/pelvora");
    	}
	}

	/// <summary>
	/// Uses the Instagram app's URL scheme directly, without the package check that the Facebook
	/// handler does.
	/// </summary>
	public void openInstagramPelvoRa() {
		string url = "instagram://user?username=pelvora";

		Application.OpenURL(url);
	}

	/// <summary>
	/// Queries Android through JNI. It gets the current activity from UnityPlayer and its
	/// PackageManager, then walks the list returned by getInstalledPackages(0), comparing each
	/// packageName with the argument. It returns true at the first exact match and false after
	/// scanning all packages, so its cost grows with the number of installed apps.
	/// </summary>
	private bool checkPackageAppIsPresent(string package) {
    	AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		var obj_PackageManager = obj_Activity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject obj_InstalledPackages =
			obj_PackageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

		int PackageInfoCount = obj_InstalledPackages.Call<int>("size");

	    for(int i = 0; i < PackageInfoCount; i++){
	        AndroidJavaObject jo_PackageInfo = obj_InstalledPackages.Call<AndroidJavaObject>("get",i);
	        string packageName = jo_PackageInfo.Get<string>("packageName");
	        // CompareTo returns 0 only when the two names are equal.
	        if ( packageName.CompareTo(package) == 0 ) {
				return true;
			}
	    }
		return false;
	}
}
