// The game's scene, built in code: every object by the name and tag the scripts look it up by, with
// the components they get from it and every public field of every script wired. The start and the
// tests load it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	// Objects that stand inside a window or another object: shown only while that one is.
	public static readonly Dictionary<GameObject, GameObject> parents = new Dictionary<GameObject, GameObject>();

	/// <summary>
	/// The menu and HUD positions below are given as fractions of W and H. For example, W * 0.5f
	/// and H * 0.45f give (360, 576), and a fraction below 0 or above 1 puts an object outside the
	/// 720 by 1280 area, as with GameTitle at y 1600.
	/// </summary>
	private const float W = 720f;
	private const float H = 1280f;

	// Empties the world and builds the scene anew; the next frame starts it.
	public static void load()
	{
		// Clearing comes first so that no object of an earlier load stays, and parents is cleared
		// with it so it keeps no key of a removed object.
		EngineHost.clear();
		parents.Clear();

		// The camera and the sky
		GameObject cameraObject = make("Main Camera", -2f, 0f, true, "MainCamera");
		// make sets only x and y, leaving z at 0, so the camera is moved back to z -10 here.
		cameraObject.transform.position = new Vector3(-2f, 0f, -10f);
		Camera mainCamera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<CameraShake>();
		cameraObject.AddComponent<GradientBackground>();
		GameObject blurCamera = make("BlurCamera", 0f, 0f, false);
		GameObject[] clouds = new GameObject[6];
		for (int i = 0; i < clouds.Length; i++) {
			// Clouds go 3 apart from x -4 (-4, -1, 2, 5, 8, 11), with y alternating between 3 and
			// 4 by i % 2. GameManager gets them one by one as cloud1 to cloud6.
			clouds[i] = make("Cloud" + (i + 1), -4f + (i * 3f), 3f + (i % 2), true);
			clouds[i].AddComponent<SpriteRenderer>();
		}
		GameObject nightCameraLayer = make("NightCameraLayer", 0f, 0f, false);
		nightCameraLayer.AddComponent<SpriteRenderer>();
		GameObject fireflies = make("Fireflies", 0f, -2f, false);
		GameObject rainPrefab = withAudio(make("RainPrefab", 0f, 4f, false));
		// The particles are active but stand inside the inactive rain object, so isVisible reports
		// them only once rainPrefab is active.
		GameObject rainParticles = make("RainParticles", 0f, 4f, true, parent: rainPrefab);
		rainParticles.AddComponent<ParticleSystem>();

		// The saucer, its beam and its explosion
		GameObject UFO = withAudio(make("PlayerUFO", -2f, -2.6f, true, "UFO"));
		UFO.AddComponent<SpriteRenderer>();
		UFO.AddComponent<Animator>();
		UFO.AddComponent<BoxCollider2D>();
		// The beam starts inactive and stands inside the saucer, so isVisible never reports it
		// while the saucer is inactive.
		GameObject UFOBeam = withAudio(make("UFOBeam", -2f, -1.5f, false, parent: UFO));
		GameObject UFOExplosion = withAudio(make("UFOExplosion", -2f, 0f, false));

		// The farm: floor tiles, two groups of cows and barrels with their sensors, two coin groups
		GameObject[] floors = new GameObject[3];
		float[] floorXPositions = { 0f, 7.15f, -7.15f };
		for (int i = 0; i < floors.Length; i++) {
			// Floor i+1 takes the x at index i and the tag FloorSensor(i+1), so Floor2 stands at
			// 7.15 and Floor3 at -7.15.
			floors[i] = make("Floor" + (i + 1), floorXPositions[i], -4.8f, true, "FloorSensor" + (i + 1));
			floors[i].AddComponent<BoxCollider2D>().size = new Vector2(1f, 10f);
		}
		// Group 1 takes these tags in order and group 2 takes them in reverse, so group 2 reads
		// Barrel, Cow, Cow, Barrel, Cow from its first element.
		string[] elementTags = { "Cow", "Barrel", "Cow", "Cow", "Barrel" };
		GameObject[] pickableElements1 = new GameObject[elementTags.Length];
		GameObject[] pickableElements2 = new GameObject[elementTags.Length];
		for (int i = 0; i < elementTags.Length; i++) {
			// Group 1 fills x 0 to 8 and group 2 fills x 10 to 18, 2 apart at ground y -3. These
			// are the columns PickableElementsManager.placeElements uses, with a column width of 2
			// and a first column at 0.
			pickableElements1[i] = make("Element1_" + (i + 1), i * 2f, -3f, true, elementTags[i]);
			pickableElements1[i].AddComponent<BoxCollider2D>();
			pickableElements2[i] = make("Element2_" + (i + 1), 10f + (i * 2f), -3f, true, elementTags[elementTags.Length - 1 - i]);
			pickableElements2[i].AddComponent<BoxCollider2D>();
		}
		// Each sensor stands on the first column after its group: 5 elements × 2 = 10 for group 1,
		// and 10 + 10 = 20 for group 2.
		GameObject pickableSensor1 = make("PickableSensor1", 10f, 0f, true, "PickableSensor1");
		pickableSensor1.AddComponent<BoxCollider2D>();
		GameObject pickableSensor2 = make("PickableSensor2", 20f, 0f, true, "PickableSensor2");
		pickableSensor2.AddComponent<BoxCollider2D>();
		GameObject[] coins = new GameObject[10];
		for (int i = 0; i < coins.Length; i++) {
			// i / 5 picks the group and i % 5 the place in it, so i = 7 gives Coin2_3. The first
			// five start at x 4 and the rest at x 14, all inactive.
			coins[i] = make("Coin" + ((i / 5) + 1) + "_" + ((i % 5) + 1), i < 5 ? 4f : 14f, -4f, false);
			coins[i].AddComponent<Rigidbody2D>();
		}

		// Main menu
		GameObject gameTitle = make("GameTitle", W * 0.5f, H * 1.25f, false);
		// PlayButton starts at scale 0, as do the two counters, the rate window and the first four
		// tutorial objects below.
		GameObject playButton = withAudio(make("PlayButton", W * 0.5f, H * 0.45f, false, scale: 0f));
		GameObject shopButton = withAudio(make("ShopButton", W * 0.2f, H * -0.2f, false));
		GameObject leaderboardButton = make("LeaderboardButton", W * 0.5f, H * -0.2f, false);
		GameObject configButton = withAudio(make("ConfigButton", W * 0.8f, H * -0.2f, false));
		// The vibration, sound and credits buttons share one position, (576, 128); only the first
		// two get an Image.
		GameObject vibrationButton = make("VibrationButton", W * 0.8f, H * 0.1f, false);
		vibrationButton.AddComponent<Image>();
		GameObject soundButton = make("SoundButton", W * 0.8f, H * 0.1f, false);
		soundButton.AddComponent<Image>();
		GameObject creditsButton = withAudio(make("CreditsButton", W * 0.8f, H * 0.1f, false));
		GameObject savedCoinsCounter = withText(make("SavedCoinsCounter", W * 0.75f, H * 0.9f, false, scale: 0f), "0");
		GameObject highScoreCounter = withText(make("HighScoreCounter", W * 0.25f, H * 0.9f, false, scale: 0f), "0");
		GameObject rateUsWindow = make("RateUsWindow", W * 0.5f, H * 0.5f, false, scale: 0f);

		// Game over
		GameObject gameOverWindow = make("GameOverWindow", W * 0.5f, H * 1.3f, false);
		GameObject gameOverLeaderboardButton = make("GameOverLeaderboardButton", W * 0.3f, H * 1.2f, false);
		GameObject replayButton = withAudio(make("ReplayButton", W * 0.7f, H * 1.2f, false));
		GameObject GPGButton = make("GPGButton", W * 0.5f, H * 1.1f, false);
		GameObject mainMenuButton = withAudio(make("MainMenuButton", W * -0.1f, H * 0.95f, false));
		GameObject twitterButton = make("TwitterButton", W * 1.1f, H * 0.95f, false);
		// These three texts are active, so their window alone decides whether isVisible reports
		// them.
		GameObject gameOverFinalScoreText = withText(make("GameOverFinalScoreText", W * 0.5f, H * 0.7f, true, parent: gameOverWindow), "0");
		GameObject gameOverBestScoreText = withText(make("GameOverBestScoreText", W * 0.5f, H * 0.65f, true, parent: gameOverWindow), "0");
		GameObject gameOverCollectedCoinsText = withText(make("GameOverCollectedCoinsText", W * 0.5f, H * 0.6f, true, parent: gameOverWindow), "0");

		// HUD
		GameObject currentScoreText = withText(make("CurrentScoreText", W * 0.5f, H * 0.9f, false, scale: 2f), "0");
		GameObject currentCoinsText = withText(make("CurrentCoinsText", W * 0.175f, H * 0.95f, false, scale: 1.5f), "0");
		GameObject fuelBar = make("FuelBar", W * 0.5f, H * 0.85f, false);
		GameObject fuelBarFrame = make("FuelBarFrame", W * 0.5f, H * 0.85f, false);
		GameObject fuelBarBackground = make("FuelBarBackground", W * 0.5f, H * 0.85f, false);
		GameObject levelIndicator = withText(make("LevelIndicator", W * 0.5f, H * 1.25f, true), "LEVEL 1");
		// The catcher stands inside the coin counter only for isVisible; its own position is world
		// (0, 0), not relative to the counter.
		GameObject coinsCatcher = withAudio(make("CoinsCatcher", 0f, 0f, true, parent: currentCoinsText));

		// Pause
		GameObject pauseWindow = make("PauseWindow", W * 0.5f, H * 0.5f, false);
		GameObject pauseCurrentScore = withText(make("PauseCurrentScore", W * 0.5f, H * 0.6f, true, parent: pauseWindow), "SCORE: 0");
		GameObject pauseButton = make("PauseButton", W * 0.95f, H * 0.97f, false);
		GameObject resumeButton = make("ResumeButton", W * 0.5f, H * 0.4f, false);

		// Shop
		GameObject backButton = withAudio(make("BackButton", W * -0.06f, H * 0.95f, false));
		GameObject leftUFOButton = make("LeftUFOButton", W * -0.2f, H * 0.5f, false);
		GameObject rightUFOButton = make("RightUFOButton", W * 1.2f, H * 0.5f, false);
		GameObject availableCoinsText = withText(make("AvailableCoinsText", W * 0.5f, H * 1.3f, false), "0");
		GameObject buyUFOButton = make("BuyUFOButton", W * 0.5f, H * -0.2f, false);
		// The three shop buttons made here share one position, (360, -256).
		GameObject buyFacebookButton = make("BuyFacebookButton", W * 0.5f, H * -0.2f, false);
		GameObject selectUFOButton = make("SelectUFOButton", W * 0.5f, H * -0.2f, false);
		GameObject[] shopUFOs = new GameObject[8];
		for (int i = 0; i < shopUFOs.Length; i++) {
			// Shop saucers are tagged UFO1 to UFO8, distinct from the player's tag UFO, and all
			// start inactive at the centre (360, 640).
			shopUFOs[i] = make("ShopUFO" + (i + 1), W * 0.5f, H * 0.5f, false, "UFO" + (i + 1));
			shopUFOs[i].AddComponent<Image>();
		}

		// Revive, credits and tutorial
		GameObject reviveWindow = withAudio(make("ReviveWindow", W * 0.5f, H * 1.2f, false));
		// The timer is shown only inside the revive window and is wired into AdsManager, not
		// GameManager.
		GameObject reviveTimer = make("ReviveTimer", W * 0.5f, H * 0.4f, true, parent: reviveWindow);
		GameObject creditsWindow = make("CreditsWindow", W * 0.5f, H * 1.5f, false);
		GameObject tutorialAbduct = make("TutorialAbduct", W * 0.25f, H * 0.5f, false, scale: 0f);
		GameObject tutorialMove = make("TutorialMove", W * 0.75f, H * 0.5f, false, scale: 0f);
		GameObject tutorialBarrel = make("TutorialBarrel", W * 0.25f, H * 0.3f, false, scale: 0f);
		GameObject tutorialCow = make("TutorialCow", W * 0.75f, H * 0.3f, false, scale: 0f);
		GameObject tutorialSeparator = make("TutorialSeparator", W * 0.5f, H * 0.5f, false);
		GameObject tutorialHorizontalSeparator = make("TutorialHorizontalSeparator", W * 0.5f, H * 0.8f, false);
		GameObject tutorialButton = make("TutorialButton", W * 0.5f, H * 0.15f, false);

		// The scripts
		cameraObject.AddComponent<CameraManager>().playerUFO = UFO;

		// UFOManager and PickableElementsManager get the same two arrays, so an element moved or
		// hidden by one is the same object the other sees.
		UFOManager UFOManager = UFO.AddComponent<UFOManager>();
		UFOManager.mainCamera = mainCamera;
		UFOManager.UFOBeam = UFOBeam;
		UFOManager.UFOExplosion = UFOExplosion;
		UFOManager.pickableElements1 = pickableElements1;
		UFOManager.pickableElements2 = pickableElements2;

		// FloorManager, PickableElementsManager and CoinsManager each get an empty active object
		// of their own at the origin.
		FloorManager floorManager = make("FloorContainer", 0f, 0f, true).AddComponent<FloorManager>();
		floorManager.floor1 = floors[0];
		floorManager.floor2 = floors[1];
		floorManager.floor3 = floors[2];

		PickableElementsManager pickableElementsManager = make("PickableElementsContainer", 0f, 0f, true).AddComponent<PickableElementsManager>();
		pickableElementsManager.pickableElements1 = pickableElements1;
		pickableElementsManager.pickableElements2 = pickableElements2;
		pickableElementsManager.pickableSensor1 = pickableSensor1;
		pickableElementsManager.pickableSensor2 = pickableSensor2;

		// The object must keep the name CoinsManager, because PickableElementsManager finds it by
		// that name each time it places a group.
		CoinsManager coinsManager = make("CoinsManager", 0f, 0f, true).AddComponent<CoinsManager>();
		coinsManager.coin1_1 = coins[0];
		coinsManager.coin1_2 = coins[1];
		coinsManager.coin1_3 = coins[2];
		coinsManager.coin1_4 = coins[3];
		coinsManager.coin1_5 = coins[4];
		coinsManager.coin2_1 = coins[5];
		coinsManager.coin2_2 = coins[6];
		coinsManager.coin2_3 = coins[7];
		coinsManager.coin2_4 = coins[8];
		coinsManager.coin2_5 = coins[9];
		coinsManager.coinsCatcher = coinsCatcher;

		// FuelBarManager sits on the fuel bar object itself, the same object GameManager gets as
		// fuelBar.
		fuelBar.AddComponent<FuelBarManager>();

		make("AdsManager", 0f, 0f, true).AddComponent<AdsManager>().reviveTimer = reviveTimer;

		make("GPGManager", 0f, 0f, true).AddComponent<GPGManager>();

		ShopManager shopManager = withAudio(make("ShopManager", 0f, 0f, true)).AddComponent<ShopManager>();
		shopManager.UFOLeftButton = leftUFOButton;
		shopManager.UFORightButton = rightUFOButton;
		shopManager.buyUFOButton = buyUFOButton;
		shopManager.buyFacebookButton = buyFacebookButton;
		shopManager.selectUFOButton = selectUFOButton;
		shopManager.availableShopCoinsText = availableCoinsText;
		shopManager.UFOS = shopUFOs;

		// The start finds this object by the name GameManager for its loop command.
		GameManager gameManager = withAudio(make("GameManager", 0f, 0f, true)).AddComponent<GameManager>();
		gameManager.mainCamera = mainCamera;
		gameManager.blurCamera = blurCamera;
		gameManager.gameTitle = gameTitle;
		gameManager.playButton = playButton;
		gameManager.shopButton = shopButton;
		gameManager.leaderboardButton = leaderboardButton;
		gameManager.configButton = configButton;
		gameManager.vibrationButton = vibrationButton;
		gameManager.soundButton = soundButton;
		gameManager.creditsButton = creditsButton;
		gameManager.savedCoinsCounter = savedCoinsCounter;
		gameManager.highScoreCounter = highScoreCounter;
		gameManager.rateUsWindow = rateUsWindow;
		gameManager.gameOverWindow = gameOverWindow;
		gameManager.gameOverLeaderboardButton = gameOverLeaderboardButton;
		gameManager.replayButton = replayButton;
		gameManager.GPGButton = GPGButton;
		gameManager.mainMenuButton = mainMenuButton;
		gameManager.twitterButton = twitterButton;
		gameManager.gameOverFinalScoreText = gameOverFinalScoreText;
		gameManager.gameOverBestScoreText = gameOverBestScoreText;
		gameManager.gameOverCollectedCoinsText = gameOverCollectedCoinsText;
		gameManager.UFO = UFO;
		gameManager.cloud1 = clouds[0];
		gameManager.cloud2 = clouds[1];
		gameManager.cloud3 = clouds[2];
		gameManager.cloud4 = clouds[3];
		gameManager.cloud5 = clouds[4];
		gameManager.cloud6 = clouds[5];
		gameManager.currentScoreText = currentScoreText;
		gameManager.currentCoinsText = currentCoinsText;
		gameManager.fuelBar = fuelBar;
		gameManager.fuelBarFrame = fuelBarFrame;
		gameManager.fuelBarBackground = fuelBarBackground;
		gameManager.levelIndicator = levelIndicator;
		gameManager.pauseWindow = pauseWindow;
		gameManager.pauseCurrentScore = pauseCurrentScore;
		gameManager.pauseButton = pauseButton;
		gameManager.resumeButton = resumeButton;
		gameManager.backButton = backButton;
		gameManager.leftUFOButton = leftUFOButton;
		gameManager.rightUFOButton = rightUFOButton;
		gameManager.availableCoinsText = availableCoinsText;
		gameManager.buyUFOButton = buyUFOButton;
		gameManager.buyFacebookButton = buyFacebookButton;
		gameManager.selectUFOButton = selectUFOButton;
		gameManager.reviveWindow = reviveWindow;
		gameManager.creditsWindow = creditsWindow;
		gameManager.tutorialAbduct = tutorialAbduct;
		gameManager.tutorialMove = tutorialMove;
		gameManager.tutorialBarrel = tutorialBarrel;
		gameManager.tutorialCow = tutorialCow;
		gameManager.tutorialSeparator = tutorialSeparator;
		gameManager.tutorialHorizontalSeparator = tutorialHorizontalSeparator;
		gameManager.tutorialButton = tutorialButton;
		gameManager.nightCameraLayer = nightCameraLayer;
		gameManager.fireflies = fireflies;
		gameManager.rainPrefab = rainPrefab;
		gameManager.rainParticles = rainParticles;
		gameManager.googleAnalytics = make("GoogleAnalytics", 0f, 0f, true).AddComponent<GoogleAnalyticsV4>();
	}

	// True while the object and every object it stands inside are active.
	public static bool isVisible(GameObject o)
	{
		// Walks up parents. For example, GameOverFinalScoreText is active but gives false while
		// GameOverWindow is inactive. In load each parent is made before the objects inside it, so
		// the chain ends.
		return o.activeSelf && (!parents.TryGetValue(o, out GameObject parent) || isVisible(parent));
	}

	/// <summary>
	/// The position is set from a Vector2, so z is 0, and the scale is the same on all three axes.
	/// The parent is only recorded in parents; the object is not parented in the transform
	/// hierarchy.
	/// </summary>
	private static GameObject make(string name, float x, float y, bool active, string tag = "Untagged", float scale = 1f, GameObject parent = null)
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.transform.position = new Vector2(x, y);
		o.transform.localScale = new Vector3(scale, scale, scale);
		o.SetActive(active);
		if (parent != null) {
			parents[o] = parent;
		}
		return o;
	}

	/// <summary>
	/// Returns the object it was given, so the call can wrap make, as in withAudio(make(...)).
	/// </summary>
	private static GameObject withAudio(GameObject o)
	{
		o.AddComponent<AudioSource>();
		return o;
	}

	/// <summary>
	/// Sets the starting text on a new Text and returns the object, so the call can wrap make.
	/// </summary>
	private static GameObject withText(GameObject o, string text)
	{
		o.AddComponent<Text>().text = text;
		return o;
	}
}
