using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game's scene as a player would: a fresh world and cleared PlayerPrefs, then taps and button presses.
public abstract class GameTest : IDisposable
{
	protected const float FRAME = 1f / 60f;
	private readonly TextWriter console = Console.Out;
	protected readonly StringWriter printed = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(printed);
		PlayerPrefs.DeleteAll();
		EngineHost.installedPackages.Clear();
		launch();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	// A new launch of the app: the scene loaded again and its first second played.
	protected void launch()
	{
		GameScene.load();
		wait(1f);
	}

	protected void wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / FRAME); i++) {
			EngineHost.step(FRAME);
		}
	}

	protected void tap(float x, float y)
	{
		EngineHost.tap(x, y);
		wait(FRAME);
	}

	protected GameObject find(string name) => EngineHost.objects.Find(o => o.name == name);

	protected string text(string name) => find(name).GetComponent<Text>().text;

	protected bool active(string name) => find(name).activeSelf;

	protected GameManager game => find("GameManager").GetComponent<GameManager>();

	protected ShopManager shop => find("ShopManager").GetComponent<ShopManager>();

	protected float saucerX => find("PlayerUFO").transform.position.x;

	protected float fuel => find("FuelBar").transform.localScale.x;

	protected void startRun()
	{
		game.startGame();
		wait(0.5f);
		game.hideTutorial();
		wait(0.5f);
	}

	protected void moveRight()
	{
		tap(600f, 600f);
		wait(0.3f);
	}

	protected void beamUp()
	{
		tap(100f, 600f);
		wait(0.5f);
	}

	// The tag of the active element under the saucer.
	protected string elementUnderSaucer()
	{
		GameObject element = EngineHost.objects.Find(o => o.activeSelf && (o.tag == "Cow" || o.tag == "Barrel") && o.transform.position.x == saucerX);
		return element?.tag;
	}

	// Moves right until the saucer stands over an element with that tag.
	protected void moveToNext(string tag)
	{
		for (int i = 0; i < 40; i++) {
			moveRight();
			if (elementUnderSaucer() == tag) {
				return;
			}
		}
		Assert.Fail("No " + tag + " ahead");
	}

	// Beams up the next cows ahead, moving past barrels.
	protected void abductCows(int count)
	{
		for (int i = 0; i < count; i++) {
			moveToNext("Cow");
			beamUp();
		}
	}

	// Flies until the fuel runs out and the game is over.
	protected void runOutOfFuel()
	{
		for (int i = 0; i < 200 && !active("ReviveWindow") && !active("GameOverWindow"); i++) {
			wait(0.1f);
		}
	}
}
