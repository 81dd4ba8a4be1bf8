using UnityEngine;

/// <summary>
/// Keeps cows and barrels ahead of the saucer. Two groups of elements stand on consecutive columns,
/// each with its coin group and a sensor on the first column after it; when the saucer reaches a
/// sensor, its group jumps ahead of the other one in a new order.
/// </summary>
public class PickableElementsManager : MonoBehaviour {

	public GameObject[] pickableElements1;
	public GameObject[] pickableElements2;
	public GameObject pickableSensor1;
	public GameObject pickableSensor2;

	/// <summary>
	/// Same as UFOManager.UFOXMovement: the saucer only abducts an element whose x equals its own.
	/// </summary>
	private float columnWidth = 2f;
	private float firstColumnXPosition = 0f;
	private float groundYPosition = -3f;

	private const string PICKABLE_SENSOR_1_TAG = "PickableSensor1";
	private const string PICKABLE_SENSOR_2_TAG = "PickableSensor2";

	public void placeElements() {
		placeElements1(firstColumnXPosition);
		placeElements2(firstColumnXPosition + (pickableElements1.Length * columnWidth));
	}

	/// <summary>
	/// The group of the sensor has been passed: it goes past the other group, which is still ahead.
	/// </summary>
	public void movePickableSensor(string sensorTag) {
		if (sensorTag == PICKABLE_SENSOR_1_TAG) {
			placeElements1(pickableSensor1.transform.position.x + (pickableElements2.Length * columnWidth));
		} else if (sensorTag == PICKABLE_SENSOR_2_TAG) {
			placeElements2(pickableSensor2.transform.position.x + (pickableElements1.Length * columnWidth));
		}
	}

	public void hidePickableElements() {
		foreach (GameObject element in pickableElements1) {
			element.SetActive(false);
		}
		foreach (GameObject element in pickableElements2) {
			element.SetActive(false);
		}
	}

	private void placeElements1(float firstXPosition) {
		CoinsManager coinsManager = GameObject.Find("CoinsManager").GetComponent<CoinsManager>();
		coinsManager.hideCoin1();
		placeGroup(pickableElements1, coinsManager.coin1_1, firstXPosition);
		pickableSensor1.transform.position = new Vector2(firstXPosition + (pickableElements1.Length * columnWidth), pickableSensor1.transform.position.y);
	}

	private void placeElements2(float firstXPosition) {
		CoinsManager coinsManager = GameObject.Find("CoinsManager").GetComponent<CoinsManager>();
		coinsManager.hideCoin2();
		placeGroup(pickableElements2, coinsManager.coin2_1, firstXPosition);
		pickableSensor2.transform.position = new Vector2(firstXPosition + (pickableElements2.Length * columnWidth), pickableSensor2.transform.position.y);
	}

	/// <summary>
	/// Each element gets one of the group's columns in a new random order, back on the ground and
	/// active; the coin group's first coin goes to one of those columns.
	/// </summary>
	private void placeGroup(GameObject[] elements, GameObject firstCoin, float firstXPosition) {
		int[] columns = new int[elements.Length];
		for (int i = 0; i < columns.Length; i++) {
			columns[i] = i;
		}
		for (int i = columns.Length - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			int column = columns[i];
			columns[i] = columns[j];
			columns[j] = column;
		}

		for (int i = 0; i < elements.Length; i++) {
			elements[i].transform.position = new Vector2(firstXPosition + (columns[i] * columnWidth), groundYPosition);
			elements[i].SetActive(true);
		}

		float coinXPosition = firstXPosition + (Random.Range(0, elements.Length) * columnWidth);
		firstCoin.transform.position = new Vector2(coinXPosition, firstCoin.transform.position.y);
	}
}
