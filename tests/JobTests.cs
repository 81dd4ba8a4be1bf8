/*
 * Plays the game's scene through the GameTest helpers and checks what a player would meet: active
 * flags and texts of named objects, PlayerPrefs values, and lines the stubs print to the captured
 * console. Each test begins after the base constructor has cleared PlayerPrefs and the installed
 * packages and played one launch. Time passes only through wait and tap, which step EngineHost in
 * frames of 1/60 s.
 */
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test for each job the game offers.
public class JobTests : GameTest
{
	[Fact]
	public void launchShowsTheSavedMenu()
	{
		PlayerPrefs.SetInt("highScore", 7);
		PlayerPrefs.SetInt("savedCoins", 30);
		PlayerPrefs.SetString("selectedUFO", "UFO3");
		PlayerPrefsX.SetBool("isSoundEnabled", false);
		// Launching again lets the new scene start from these values; the constructor's launch saw
		// empty prefs.
		launch();

		Assert.Equal("7", text("HighScoreCounter"));
		Assert.Equal("30", text("SavedCoinsCounter"));
		Assert.True(active("PlayButton"));
		Assert.Equal("ufo_3", find("PlayerUFO").GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(find("GameManager").GetComponent<AudioSource>().isPlaying);
		// The test does not fix whether it rains; it reads RainPrefab and expects the cloud
		// sprite, sky colour and rain particles to agree with it either way.
		bool raining = active("RainPrefab");
		Assert.Equal(raining ? "deco_rain_cloud" : "deco_cloud", find("Cloud1").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(raining ? 0.667f : 0.502f, find("Main Camera").GetComponent<Camera>().backgroundColor.r);
		Assert.Equal(raining, find("RainParticles").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void ratingOnTheFifthLaunchOpensTheStoreAndEndsThePrompt()
	{
		// The constructor's launch is the first, so i counts launches and the prompt is expected
		// on the fifth.
		for (int i = 2; i <= 5; i++) {
			launch();
		}
		Assert.True(active("RateUsWindow"));
		Assert.False(active("PlayButton"));

		game.openPlayStoreGameEntry();
		wait(0.5f);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", printed.ToString());
		Assert.False(active("RateUsWindow"));
		Assert.True(active("PlayButton"));

		for (int i = 6; i <= 10; i++) {
			launch();
		}
		Assert.False(active("RateUsWindow"));
	}

	[Fact]
	public void playShowsTheTutorialAndItsButtonStartsTheRun()
	{
		game.startGame();
		wait(0.5f);
		Assert.True(active("TutorialAbduct"));
		Assert.False(active("PlayButton"));

		game.hideTutorial();
		wait(1f);
		Assert.False(active("TutorialAbduct"));
		Assert.Equal("0", text("CurrentScoreText"));
		Assert.Equal("0", text("CurrentCoinsText"));
		Assert.Equal(0f, find("PlayerUFO").transform.position.y);
		Assert.InRange(fuel, 0.4f, 0.49f);
		Assert.False(game.isGamePaused());
		// These are the sorted x values of the active cows and barrels; Enumerable.Range(0, 10)
		// times 2 gives 0, 2, ..., 18, one element per column, two units apart.
		float[] columns = EngineHost.objects.Where(o => o.activeSelf && (o.tag == "Cow" || o.tag == "Barrel"))
			.Select(o => o.transform.position.x).OrderBy(x => x).ToArray();
		Assert.Equal(Enumerable.Range(0, 10).Select(i => i * 2f), columns);
	}

	[Fact]
	public void aRightTapMovesTheSaucerAndTheCameraOneColumn()
	{
		startRun();
		// The first right tap leaves the saucer at 0 but moves the camera to 2; after the second
		// they stand at 2 and 4, so the camera runs one column ahead.
		moveRight();
		Assert.Equal(0f, saucerX);
		Assert.Equal(2f, find("Main Camera").transform.position.x);
		moveRight();
		Assert.Equal(2f, saucerX);
		Assert.Equal(4f, find("Main Camera").transform.position.x);

		// A camera placed one column further left keeps right over the saucer.
		GameScene.load();
		// The camera is placed between load and the first step, so the scripts find it here from
		// their first Start on; the same two taps then end it at 2 instead of 4.
		find("Main Camera").transform.position = new Vector3(-4f, 0f, -10f);
		wait(1f);
		startRun();
		moveRight();
		moveRight();
		Assert.Equal(2f, saucerX);
		Assert.Equal(2f, find("Main Camera").transform.position.x);
	}

	[Fact]
	public void beamingUpACowScoresAndRefuels()
	{
		startRun();
		moveToNext("Cow");
		float before = fuel;
		beamUp();
		Assert.Equal("1", text("CurrentScoreText"));
		Assert.Null(elementUnderSaucer());
		Assert.True(fuel > before);
		float x = saucerX;
		moveRight();
		Assert.Equal(x + 2f, saucerX);
	}

	[Fact]
	public void beamingUpABarrelBlowsTheSaucerUpAndShakesTheCamera()
	{
		startRun();
		moveToNext("Barrel");
		Vector3 stood = find("Main Camera").transform.position;
		// A tap at x 100 of the 720-pixel screen is the left side, the beam; beamUp is not used
		// because its half-second wait would step through the whole shake unsampled.
		tap(100f, 600f);
		bool shaken = false;
		for (int i = 0; i < 30; i++) {
			wait(FRAME);
			shaken |= find("Main Camera").transform.position.x != stood.x;
		}
		Assert.True(shaken);
		Assert.Equal(stood.x, find("Main Camera").transform.position.x);
		Assert.Equal(stood.y, find("Main Camera").transform.position.y);
		Assert.Contains("Vibrate", printed.ToString());
		Assert.True(active("UFOExplosion"));
		Assert.False(active("PlayerUFO"));
		Assert.False(active("ReviveWindow"));

		// The revive window follows a second later, once the explosion has been hidden.
		wait(1f);
		Assert.True(active("ReviveWindow"));
		Assert.False(active("UFOExplosion"));
	}

	[Fact]
	public void coinsBurstAtTheCoinColumnAndTheNextLeftTapCatchesThem()
	{
		startRun();
		// Cows are beamed up one at a time, at most 40, until either coin group appears; which
		// group appeared is read from Coin1_1.
		for (int i = 0; i < 40 && !active("Coin1_1") && !active("Coin2_1"); i++) {
			abductCows(1);
		}
		string coin = active("Coin1_1") ? "Coin1" : "Coin2";
		Assert.True(active(coin + "_5"));
		Assert.Equal("0", text("CurrentCoinsText"));

		// One left tap after the burst is expected to catch all five coins, taking the run's coins
		// from 0 to 5.
		tap(100f, 600f);
		wait(1f);
		Assert.Equal("5", text("CurrentCoinsText"));
		Assert.False(active(coin + "_1"));

		// The catch pays once.
		tap(100f, 600f);
		wait(1f);
		Assert.Equal("5", text("CurrentCoinsText"));
	}

	[Fact]
	public void everyTenPointsIsANewLevelFasterAndTheSkyTurns()
	{
		startRun();
		abductCows(10);
		Assert.Equal("LEVEL 2", text("LevelIndicator"));
		Assert.True(active("NightCameraLayer"));
		Assert.True(active("Fireflies"));

		// The refill of the next cow drains at the new speed: 11 s for a full bar instead of 12.
		abductCows(1);
		float before = fuel;
		wait(1f);
		// Precision 2 rounds both sides to two decimals: 1/11 gives 0.09, while the old 1/12 would
		// give 0.08, so the check tells the two speeds apart.
		Assert.Equal(1f / 11f, before - fuel, 2);

		// Nine more cows bring the score to 20, the next level, where the fireflies are expected
		// to be gone.
		abductCows(9);
		Assert.Equal("LEVEL 3", text("LevelIndicator"));
		Assert.False(active("Fireflies"));
	}

	[Fact]
	public void anEmptyFuelBarEndsTheGameAfterTheSaucerFliesAway()
	{
		startRun();
		// Counted from the end of startRun, the saucer is still there at 11.4 s. At 11.8 s it has
		// risen above y 1 with no revive window yet. At 12.2 s it is gone and the window shows.
		wait(11.4f);
		Assert.True(active("PlayerUFO"));
		wait(0.4f);
		Assert.True(find("PlayerUFO").transform.position.y > 1f);
		Assert.False(active("ReviveWindow"));
		wait(0.4f);
		Assert.False(active("PlayerUFO"));
		Assert.True(active("ReviveWindow"));
	}

	[Fact]
	public void watchingTheReviveVideoGoesOnWithTheRun()
	{
		startRun();
		abductCows(2);
		runOutOfFuel();
		Assert.True(active("ReviveWindow"));

		// The ad stub is expected to print its line, and the run to go on from the tutorial with
		// the score of 2 kept.
		find("AdsManager").GetComponent<AdsManager>().showVideoReward();
		Assert.Contains("Video ad played", printed.ToString());
		Assert.True(active("TutorialAbduct"));
		game.hideTutorial();
		wait(0.5f);
		Assert.Equal("2", text("CurrentScoreText"));
		Assert.Equal(-2f, saucerX);
		abductCows(1);
		Assert.Equal("3", text("CurrentScoreText"));
	}

	[Fact]
	public void theResultsShowAndSaveTheRun()
	{
		PlayerPrefs.SetInt("savedCoins", 20);
		startRun();
		abductCows(2);
		runOutOfFuel();
		game.closeReviveWindow(true);
		wait(0.5f);

		Assert.True(active("GameOverWindow"));
		Assert.Equal("2", text("GameOverFinalScoreText"));
		Assert.Equal("2", text("GameOverBestScoreText"));
		Assert.Equal(2, PlayerPrefs.GetInt("highScore"));
		// The 20 is written after launch, and the saved coins are expected to equal it plus the
		// coins the results window shows.
		Assert.Equal(20 + int.Parse(text("GameOverCollectedCoinsText")), PlayerPrefs.GetInt("savedCoins"));
		// The three lines are expected in this order: sign-in, the best score reported to the
		// leaderboard, then the banner.
		Assert.Contains("Signed in\nLeaderboard YOUR_LEADERBOARD_ID best 2\nBanner shown", printed.ToString());
		Assert.False(active("GPGButton"));
	}

	[Fact]
	public void replayStartsANewRunAndMainMenuBringsBackTheMenu()
	{
		startRun();
		abductCows(1);
		runOutOfFuel();
		game.closeReviveWindow(true);
		wait(0.5f);
		game.restartGame();
		wait(0.5f);
		Assert.True(active("TutorialAbduct"));
		Assert.False(active("GameOverWindow"));
		Assert.Equal("0", text("CurrentScoreText"));
		Assert.EndsWith("Banner hidden\n", printed.ToString());

		game.hideTutorial();
		wait(0.5f);
		runOutOfFuel();
		game.closeReviveWindow(true);
		wait(0.5f);
		game.goFromGameOverToMainMenu();
		wait(1f);
		Assert.True(active("PlayButton"));
		// The second run scored 0, so the best stays at the first run's 1.
		Assert.Equal("1", text("HighScoreCounter"));
		Assert.Equal(new Vector3(-2f, -2.6f, 0f), find("PlayerUFO").transform.position);
		Assert.Equal(-2f, find("Main Camera").transform.position.x);
		Assert.Equal(0f, find("Floor1").transform.position.x);
		Assert.EndsWith("Banner hidden\n", printed.ToString());
	}

	[Fact]
	public void pauseFreezesTheRunUntilResumed()
	{
		startRun();
		abductCows(1);
		EngineHost.sendToAll("OnApplicationPause", true);
		Assert.True(active("PauseWindow"));
		Assert.Equal("SCORE: 1", text("PauseCurrentScore"));
		Assert.Equal(0f, Time.timeScale);
		float before = fuel;
		// With timeScale 0, EngineHost.step adds dt times 0 to Time.time, so 60 frames of waiting
		// leave the fuel exactly as it was.
		wait(1f);
		Assert.Equal(before, fuel);

		game.resumeFromPause();
		Assert.False(active("PauseWindow"));
		wait(1f);
		Assert.True(fuel < before);
	}

	[Fact]
	public void settingsToggleAndSaveVibrationAndSound()
	{
		game.showConfigButtons();
		wait(0.5f);
		Assert.True(active("SoundButton"));
		Assert.True(active("VibrationButton"));
		Assert.True(active("CreditsButton"));

		game.toggleSound();
		game.toggleVibration();
		Assert.False(find("GameManager").GetComponent<AudioSource>().isPlaying);
		Assert.False(find("RainPrefab").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("main_menu_sound_disabled_button", find("SoundButton").GetComponent<Image>().sprite.name);
		Assert.Equal("main_menu_vibration_disabled_button", find("VibrationButton").GetComponent<Image>().sprite.name);
		Assert.False(PlayerPrefsX.GetBool("isSoundEnabled"));
		Assert.False(PlayerPrefsX.GetBool("isVibrationEnabled"));

		game.showConfigButtons();
		wait(0.5f);
		Assert.False(active("SoundButton"));
	}

	[Fact]
	public void creditsOpenWithTheirLinksAndClose()
	{
		game.showCreditsWindow();
		wait(0.5f);
		Assert.True(active("CreditsWindow"));
		game.openTwitterPelvoRa();
		game.openFacebookPelvoRa();
		EngineHost.installedPackages.Add("com.facebook.katana");
		game.openFacebookPelvoRa();
		game.openInstagramPelvoRa();
		string[] urls = printed.ToString().Split('\n').Where(l => l.StartsWith("OpenURL")).ToArray();
		Assert.StartsWith("OpenURL http://twitter.com/", urls[0]);
		Assert.StartsWith("OpenURL https://www.facebook.com/", urls[1]);
		Assert.StartsWith("OpenURL fb://page/", urls[2]);
		Assert.StartsWith("OpenURL instagram://user?username=", urls[3]);

		game.hideCreditsWindow();
		wait(0.5f);
		Assert.False(active("CreditsWindow"));
		Assert.True(active("PlayButton"));
	}

	[Fact]
	public void theShopSellsUnlocksAndSelectsSkins()
	{
		PlayerPrefs.SetInt("savedCoins", 150);
		launch();
		game.showShopFromMainMenu();
		wait(0.5f);
		Assert.Equal("150", text("AvailableCoinsText"));
		Assert.True(active("ShopUFO1"));
		Assert.False(active("LeftUFOButton"));

		shop.showNextUFO();
		Assert.True(active("BuyFacebookButton"));
		// The second skin is paid for with a Facebook visit rather than coins, and can be selected
		// afterwards.
		shop.unlockUFO();
		Assert.Contains("OpenURL https://www.facebook.com/", printed.ToString());
		Assert.True(active("SelectUFOButton"));

		shop.showNextUFO();
		Assert.True(active("BuyUFOButton"));
		shop.unlockUFO();
		// The third skin costs coins: 150 minus 100 leaves 50, shown on screen and saved.
		Assert.Equal("50", text("AvailableCoinsText"));
		Assert.Equal(50, PlayerPrefs.GetInt("savedCoins"));
		Assert.Equal("ufo_3", find("ShopUFO3").GetComponent<Image>().sprite.name);

		shop.selectUFO();
		wait(1f);
		Assert.True(active("PlayButton"));
		Assert.False(active("ShopUFO3"));
		Assert.Equal("ufo_3", find("PlayerUFO").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("UFO3", PlayerPrefs.GetString("selectedUFO"));
	}

	[Fact]
	public void theLeaderboardButtonSignsInAndReportsTheBest()
	{
		PlayerPrefs.SetInt("highScore", 12);
		find("GPGManager").GetComponent<GPGManager>().showLeaderboard();
		// Because the whole printed text must be equal, the constructor's launch must print
		// nothing.
		Assert.Equal("Signed in\nLeaderboard YOUR_LEADERBOARD_ID best 12\nLeaderboards shown\n  YOUR_LEADERBOARD_ID: 12\n", printed.ToString());
	}

	[Fact]
	public void twitterSharesTheScoreEscaped()
	{
		startRun();
		abductCows(1);
		game.shareScoreOnTwitter();
		string url = printed.ToString().Split('\n').Single(l => l.StartsWith("OpenURL"));
		// WebUtility.UrlEncode turns spaces into +, the apostrophe into %27 and # into %23; an
		// unescaped &lang=EN means that part is added after the text is escaped.
		Assert.StartsWith("OpenURL http://twitter.com/intent/tweet?text=HOLY+COW!+I%27ve+just+abducted+1+cows+in+%23", url);
		Assert.EndsWith("&lang=EN", url);
	}

	[Fact]
	public void theBannerShowsOnlyOnTheResultsAndTheVideoReloads()
	{
		Assert.DoesNotContain("Banner shown", printed.ToString());
		AdsManager ads = find("AdsManager").GetComponent<AdsManager>();
		Assert.True(ads.isLoadedReviveVideo());
		startRun();
		runOutOfFuel();
		ads.showVideoReward();
		Assert.True(ads.isLoadedReviveVideo());
		game.hideTutorial();
		wait(0.5f);
		runOutOfFuel();
		Assert.True(active("GameOverWindow"));
		// After the revive, a second empty bar leads straight to the game-over window, and still
		// no banner is printed.
		Assert.DoesNotContain("Banner shown", printed.ToString());
	}

	[Fact]
	public void theLoopingAudioSourceFadesInAndOut()
	{
		// The source is built with new rather than added to an object, so EngineHost.step never
		// calls its Update; the loops below call it after every frame.
		LoopingAudioSource loop = new LoopingAudioSource(game, new AudioClip());
		loop.Play(0.5f);
		Assert.True(loop.AudioSource.isPlaying);
		Assert.Equal(0f, loop.AudioSource.volume);
		for (int i = 0; i < 600; i++) {
			wait(FRAME);
			loop.Update();
		}
		// 600 frames give 10 s of fading in toward the 0.5 passed to Play.
		Assert.InRange(loop.AudioSource.volume, 0.49f, 0.5f);

		loop.Stop();
		for (int i = 0; i < 300; i++) {
			wait(FRAME);
			loop.Update();
		}
		// Five seconds into the stop it is still fading out; after ten seconds it has stopped at
		// volume 0.
		Assert.True(loop.AudioSource.isPlaying);
		for (int i = 0; i < 300; i++) {
			wait(FRAME);
			loop.Update();
		}
		Assert.False(loop.AudioSource.isPlaying);
		Assert.Equal(0f, loop.AudioSource.volume);
	}
}
