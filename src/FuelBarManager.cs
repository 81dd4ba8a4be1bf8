/*
 * Runs a fuel bar whose x scale drains to 0 through a linear DOTween tween, then ends the game
 * shortly after the bar empties. Callers start or revive it, top it up with incrementFuel and make
 * it drain faster with incrementFuelBarSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FuelBarManager : MonoBehaviour {
	bool hasEndedGame = false;
	float timeMultiplier = 12f;
	float fuelBarIncrement = 0.1f;
	float timeMultiplierDecrement = 1f;
	float timeMultiplierLimit = 7f;
	float fuelBarIncrementDecrement = 0.005f;
	float fuelBarIncrementLimit = 0.08f;

	// Revive values
	float reviveTimeMultiplier = 12f;
	float reviveFuelBarIncrement = 0.1f;
	void Update () {
		// hasEndedGame keeps this from firing again on later frames while the scale stays at 0.
		if(transform.localScale.x <= 0f && !hasEndedGame) {
			GameObject.FindGameObjectWithTag("UFO").GetComponent<UFOManager>().enableTimeUpFlyAwayUFO();
			StartCoroutine(endGameDelayed(false, 0.6f));
			hasEndedGame = true;
		}
	}

	IEnumerator endGameDelayed(bool status, float delayTime) {
		yield return new WaitForSeconds(delayTime);
		GameObject.Find("GameManager").GetComponent<GameManager>().endGame(false);
	}
	public void startFuelCounter() {
		hasEndedGame = false;
		Vector3 localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
		transform.localScale = localScale;
		transform.DOScaleX(0f, timeMultiplier).SetEase(Ease.Linear);
	}

	public void reviveFuelCounter() {
		hasEndedGame = false;
		Vector3 localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
		timeMultiplier = reviveTimeMultiplier;
		fuelBarIncrement = reviveFuelBarIncrement;
		transform.localScale = localScale;
		transform.DOScaleX(0f, timeMultiplier).SetEase(Ease.Linear);
	}

	public void incrementFuel() {
		transform.DOKill();

		// Adds fuelBarIncrement but caps the scale at 1. With an increment of 0.1, 0.95 becomes 1
		// and 0.4 becomes 0.5, while an empty or full bar is left unchanged.
		if(transform.localScale.x < 1f && transform.localScale.x >= 1f - fuelBarIncrement) {
			Vector3 localScale = new Vector3(1f, transform.localScale.y, transform.localScale.z);
			transform.localScale = localScale;
		} else if(transform.localScale.x < (1f - fuelBarIncrement) && transform.localScale.x > 0f) {
			Vector3 localScale = new Vector3(transform.localScale.x + fuelBarIncrement, transform.localScale.y, transform.localScale.z);
			transform.localScale = localScale;
		}

		// The duration is proportional to the remaining width, so a full bar takes timeMultiplier
		// seconds and 0.5 takes 0.5 * 12 = 6.
		transform.DOScaleX(0f, transform.localScale.x * timeMultiplier).SetEase(Ease.Linear);
	}

	public void destroyTimeBar() {
		// Saves the current speed for reviveFuelCounter; the zero scale set below lets Update
		// start the end sequence unless it has already run.
		reviveTimeMultiplier = timeMultiplier;
		reviveFuelBarIncrement = fuelBarIncrement;
		transform.DOKill();
		transform.localScale = new Vector3(0f, transform.localScale.y, transform.localScale.z);
	}

	public void resetFuelBarVariables() {
		timeMultiplier = 15f;
		fuelBarIncrement = 0.1f;
	}

	/// <summary>
	/// Each call cuts the drain time by 1 second until it is no longer above 7, and the top-up by
	/// 0.005 until it is no longer above 0.08.
	/// </summary>
	public void incrementFuelBarSpeed() {
		if(timeMultiplier > timeMultiplierLimit) {
			timeMultiplier -= timeMultiplierDecrement;
		}

		if(fuelBarIncrement > fuelBarIncrementLimit) {
			fuelBarIncrement -= fuelBarIncrementDecrement;
		}
	}
}
