/*
 * Drives the game through the base test's helpers and EngineHost, which taps the screen and steps
 * time, to check rules and edge cases. The helpers seed PlayerPrefs, call menu, shop and game
 * methods, and read back window visibility, text fields, positions and saved prefs. Timing checks
 * count fixed time steps, and several tests rely on waits that let windows and motion finish
 * before the next call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths the jobs rest on.
public class RuleTests : GameTest
{
	[Fact]
	public void buyingWithTooFewCoinsChangesNothing()
	{
		// The test relies on the UFO two presses along costing more than 99, so the purchase must
		// leave the shown count, the saved count and the buy button as they were.
		PlayerPrefs.SetInt("savedCoins", 99);
		launch();
		game.showShopFromMainMenu();
		shop.showNextUFO();
		shop.showNextUFO();
		shop.unlockUFO();
		Assert.Equal("99", text("AvailableCoinsText"));
		Assert.Equal(99, PlayerPrefs.GetInt("savedCoins"));
		Assert.True(active("BuyUFOButton"));
		Assert.False(active("SelectUFOButton"));
	}

	[Fact]
	public void aScoreBelowTheBestLeavesTheBest()
	{
		// A run that ends with one cow gives a final score of 1, which must not overwrite the
		// saved best of 10.
		PlayerPrefs.SetInt("highScore", 10);
		startRun();
		abductCows(1);
		runOutOfFuel();
		game.closeReviveWindow(true);
		Assert.Equal("1", text("GameOverFinalScoreText"));
		Assert.Equal("10", text("GameOverBestScoreText"));
		Assert.Equal(10, PlayerPrefs.GetInt("highScore"));
	}

	[Fact]
	public void tapsInTheHudStripTheTopFifthOrWhilePausedMoveNothing()
	{
		startRun();
		// Both taps sit high on the screen, which the test name calls the top fifth, and the third
		// comes while paused, so none may move the saucer. After resuming it is still at -2, and
		// one real move lands on 0, a column width of 2.
		tap(600f, 1200f);
		tap(600f, 1100f);
		game.pauseGame();
		tap(600f, 600f);
		game.resumeFromPause();
		wait(0.5f);
		Assert.Equal(-2f, saucerX);
		moveRight();
		Assert.Equal(0f, saucerX);
	}

	[Fact]
	public void nothingPausesInMenusOrAtGameOver()
	{
		// A pause is sent in the main menu, in the tutorial and at game over. The pause window
		// stays hidden and time runs at full speed after all three.
		EngineHost.sendToAll("OnApplicationPause", true);
		game.startGame();
		EngineHost.sendToAll("OnApplicationPause", true);
		game.hideTutorial();
		runOutOfFuel();
		EngineHost.sendToAll("OnApplicationPause", true);
		Assert.False(active("PauseWindow"));
		Assert.Equal(1f, Time.timeScale);
	}

	// Steps in thousandths of a second until the saucer has landed one column to the right.
	private float moveDuration()
	{
		// A column is 2 units wide, and the tap at mid-screen moves right.
		float target = saucerX + 2f;
		EngineHost.tap(600f, 600f);
		int steps = 0;
		// The loop needs the saucer to land exactly on the target, and each step is one
		// millisecond, so the step count times 0.001 is the move time in seconds.
		while (saucerX != target) {
			EngineHost.step(0.001f);
			steps++;
		}
		wait(0.2f);
		return steps * 0.001f;
	}

	[Fact]
	public void theSaucerSpeedsUpToItsLimit()
	{
		startRun();
		UFOManager UFO = find("PlayerUFO").GetComponent<UFOManager>();
		// The first move takes about 0.16 s. Ten speed-ups bring it to 0.085–0.105 s, and ten more
		// leave it unchanged, so the cap is reached within the first ten.
		Assert.Equal(0.16f, moveDuration(), 2);
		for (int i = 0; i < 10; i++) {
			UFO.incrementUFOSpeed();
		}
		float fastest = moveDuration();
		Assert.InRange(fastest, 0.085f, 0.105f);
		for (int i = 0; i < 10; i++) {
			UFO.incrementUFOSpeed();
		}
		Assert.Equal(fastest, moveDuration(), 2);
	}

	[Fact]
	public void theFuelBarSpeedsUpToItsLimitAndSnapsToFull()
	{
		startRun();
		FuelBarManager fuelBar = find("FuelBar").GetComponent<FuelBarManager>();
		for (int i = 0; i < 10; i++) {
			fuelBar.incrementFuelBarSpeed();
		}
		fuelBar.incrementFuel();
		float before = fuel;
		wait(1f);
		// After ten speed-ups the bar drains 1/7, about 0.143, in one second.
		Assert.Equal(1f / 7f, before - fuel, 3);

		// The fuel value follows the bar's x scale here. A refill from 0.95 is clamped to 1, while
		// one from 0.5 adds about 0.07–0.08.
		find("FuelBar").transform.localScale = new Vector3(0.95f, 1f, 1f);
		fuelBar.incrementFuel();
		Assert.Equal(1f, fuel);
		find("FuelBar").transform.localScale = new Vector3(0.5f, 1f, 1f);
		fuelBar.incrementFuel();
		Assert.InRange(fuel, 0.57f, 0.58f);
	}

	private float[] columns(string prefix)
	{
		// Keeps only active objects whose names start with the prefix and returns their x
		// positions in ascending order.
		return EngineHost.objects.Where(o => o.name.StartsWith(prefix) && o.activeSelf).Select(o => o.transform.position.x).OrderBy(x => x).ToArray();
	}

	[Fact]
	public void passedFloorsAndGroupsComeBackAheadWithTheirCoinsAndSensors()
	{
		startRun();
		for (int i = 0; i < 11; i++) {
			moveRight();
		}
		// Eleven 2-unit moves from -2 give 20. Both element groups and their coins and sensors
		// must have been moved ahead of the saucer.
		Assert.Equal(20f, saucerX);
		Assert.Equal(new[] { 20f, 22f, 24f, 26f, 28f }, columns("Element1_"));
		Assert.Equal(new[] { 30f, 32f, 34f, 36f, 38f }, columns("Element2_"));
		Assert.Equal(30f, find("PickableSensor1").transform.position.x);
		Assert.Equal(40f, find("PickableSensor2").transform.position.x);
		Assert.Contains(find("Coin1_1").transform.position.x, columns("Element1_"));
		Assert.Contains(find("Coin2_1").transform.position.x, columns("Element2_"));
		// Floors are 7.15 apart, which floats don't hold exactly, so positions are rounded to two
		// decimals before comparing.
		float[] floors = EngineHost.objects.Where(o => o.tag.StartsWith("FloorSensor")).Select(o => (float)System.Math.Round(o.transform.position.x, 2)).OrderBy(x => x).ToArray();
		Assert.Equal(new[] { 14.3f, 21.45f, 28.6f }, floors);
	}

	[Fact]
	public void theReviveIsOfferedOncePerRunAndItsBarRunsOut()
	{
		AdsManager ads = find("AdsManager").GetComponent<AdsManager>();
		startRun();
		runOutOfFuel();
		// The reward revive is used once, so the second death in the same run goes straight to
		// game over.
		ads.showVideoReward();
		game.hideTutorial();
		wait(0.5f);
		runOutOfFuel();
		Assert.False(active("ReviveWindow"));
		Assert.True(active("GameOverWindow"));

		game.restartGame();
		wait(0.5f);
		game.hideTutorial();
		runOutOfFuel();
		Assert.True(active("ReviveWindow"));
		// After a restart the revive is offered again. Game over appears between 2.8 s and 3.1 s.
		wait(2.8f);
		Assert.False(active("GameOverWindow"));
		wait(0.3f);
		Assert.True(active("GameOverWindow"));
	}

	[Fact]
	public void aReviveKeepsTheFuelBarSpeed()
	{
		startRun();
		abductCows(10);
		runOutOfFuel();
		find("AdsManager").GetComponent<AdsManager>().showVideoReward();
		game.hideTutorial();
		wait(0.5f);
		float before = fuel;
		wait(1f);
		// The 0.5/11 drain, about 0.045 per second, reached after ten cows must hold after the
		// revive.
		Assert.Equal(0.5f / 11f, before - fuel, 3);
	}

	[Fact]
	public void theRatePromptComesOnlyOnTheFifthTenthAndTwentiethLaunch()
	{
		List<int> prompted = new List<int>();
		// The first launch is the running one, then twenty relaunches follow. The play button must
		// come back after each prompt is closed.
		for (int i = 1; i <= 21; i++) {
			if (i > 1) {
				launch();
			}
			if (active("RateUsWindow")) {
				prompted.Add(i);
				game.hideRateWindow();
				wait(0.5f);
				Assert.True(active("PlayButton"));
			}
		}
		Assert.Equal(new[] { 5, 10, 20 }, prompted);
	}

	[Fact]
	public void theShopArrowsStopAtTheEndsAndBackKeepsTheSelection()
	{
		game.showShopFromMainMenu();
		Assert.False(active("LeftUFOButton"));
		Assert.True(active("RightUFOButton"));
		// Seven presses from UFO1 reach ShopUFO8, where the right arrow hides. Quitting without
		// buying keeps UFO1 and its sprite.
		for (int i = 0; i < 7; i++) {
			shop.showNextUFO();
		}
		Assert.True(active("ShopUFO8"));
		Assert.True(active("LeftUFOButton"));
		Assert.False(active("RightUFOButton"));

		shop.quitShop();
		wait(1f);
		Assert.Equal("UFO1", PlayerPrefs.GetString("selectedUFO"));
		Assert.Equal("ufo_1", find("PlayerUFO").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void signInIsAskedOnceAndLaterScoresStillReachTheLeaderboard()
	{
		startRun();
		runOutOfFuel();
		game.closeReviveWindow(true);
		Assert.Contains("Signed in", printed.ToString());

		launch();
		// Clears the captured output so later checks only see what this launch prints.
		printed.GetStringBuilder().Clear();
		startRun();
		abductCows(1);
		runOutOfFuel();
		game.closeReviveWindow(true);
		Assert.DoesNotContain("Signed in", printed.ToString());
		Assert.True(active("GPGButton"));

		// After a manual sign-in, a score of 2 from the restarted run must appear in the printed
		// leaderboard line.
		find("GPGManager").GetComponent<GPGManager>().authenticateUser();
		game.restartGame();
		wait(0.5f);
		game.hideTutorial();
		abductCows(2);
		runOutOfFuel();
		game.closeReviveWindow(true);
		Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID best 2", printed.ToString());
	}
}
