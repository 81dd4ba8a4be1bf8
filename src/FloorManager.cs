/*
 * Keeps three floor segments spaced 7.15 units apart scrolling without end: when a segment's
 * sensor reports, that segment jumps ahead of the other two. restartFloor puts all three back at
 * their starting places.
 */
using UnityEngine;

public class FloorManager : MonoBehaviour {

	public GameObject floor1;
	public GameObject floor2;
	public GameObject floor3;

	/// <summary>
	/// The starting x values are -7.15, 0 and 7.15, one distanceBetweenFloors apart.
	/// </summary>
	private Vector2 floor1InitiaPosition = new Vector2(0f, -4.8f);
	private Vector2 floor2InitiaPosition = new Vector2(7.15f, -4.8f);
	private Vector2 floor3InitiaPosition = new Vector2(-7.15f, -4.8f);
	
	const string FLOOR_SENSOR_1_TAG = "FloorSensor1";
	const string FLOOR_SENSOR_2_TAG = "FloorSensor2";
	const string FLOOR_SENSOR_3_TAG = "FloorSensor3";
	private float distanceBetweenFloors = 7.15f;
	private int numberOfFloors = 3;
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Moves the matching floor forward by numberOfFloors * distanceBetweenFloors = 21.45. For
	/// example, floor3 at -7.15 lands at 14.3, one spacing past floor2 at 7.15. A tag that matches
	/// no case changes nothing.
	/// </summary>
	public void moveFloor(string floorTag) {
		float floorPositionX = 0;
		float floorPositionY = 0;
		switch(floorTag) {
			case FLOOR_SENSOR_1_TAG:
				floorPositionX = floor1.transform.position.x + (numberOfFloors * distanceBetweenFloors);
				floorPositionY = floor1.transform.position.y;
				floor1.transform.position = new Vector2(floorPositionX, floorPositionY);
				break;

			case FLOOR_SENSOR_2_TAG:
				floorPositionX = floor2.transform.position.x + (numberOfFloors * distanceBetweenFloors);
				floorPositionY = floor2.transform.position.y;
				floor2.transform.position = new Vector2(floorPositionX, floorPositionY);
				break;

			case FLOOR_SENSOR_3_TAG:
				floorPositionX = floor3.transform.position.x + (numberOfFloors * distanceBetweenFloors);
				floorPositionY = floor3.transform.position.y;
				floor3.transform.position = new Vector2(floorPositionX, floorPositionY);
			break;
		}
	}

	public void restartFloor() {
		floor1.transform.position = floor1InitiaPosition;
		floor2.transform.position = floor2InitiaPosition;
		floor3.transform.position = floor3InitiaPosition;
	}
}
