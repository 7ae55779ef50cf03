using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends objects across its lane of the Traffic board, all one way: logs on a river, vehicles on
/// a road, trains on a track. Vehicles and trains run the player over; logs do not.
/// </summary>
public class TrafficSpawner : MonoBehaviour
{
	public enum SpawnObjectType
	{
		TRUNK = 0,
		VEHICLE,
		TRAIN
	}

	public GameObject spawnPrefab;

	// The lane runs from -laneHalfWidth to laneHalfWidth; objects enter at one end and leave at the other.
	public float laneHalfWidth = 600f;

	bool running;
	SpawnObjectType spawnObjectType;
	int direction;
	float speed;
	float interval;
	float timeToNext;
	List<Transform> spawned = new List<Transform>();

	/// <summary>
	/// Starts the lane: the type sets how fast and how often objects cross, the side they come
	/// from is random. The first one is on its way at once.
	/// </summary>
	public void Spawn(SpawnObjectType type)
	{
		running = true;
		spawnObjectType = type;
		direction = Random.value < 0.5f ? 1 : -1;
		switch (type)
		{
			case SpawnObjectType.TRUNK:
				speed = 150f;
				interval = 3f;
				break;
			case SpawnObjectType.VEHICLE:
				speed = 300f;
				interval = 2.5f;
				break;
			case SpawnObjectType.TRAIN:
				speed = 1500f;
				interval = 7f;
				break;
		}
		SpawnOne();
	}

	void Update()
	{
		if (!running)
		{
			return;
		}
		foreach (Transform item in spawned.ToArray())
		{
			item.localPosition += Vector3.right * direction * speed * Time.deltaTime;
			if (item.localPosition.x * direction > laneHalfWidth)
			{
				spawned.Remove(item);
				Destroy(item.gameObject);
			}
		}
		timeToNext -= Time.deltaTime;
		if (timeToNext <= 0)
		{
			SpawnOne();
		}
	}

	void SpawnOne()
	{
		GameObject item = Instantiate(spawnPrefab, transform);
		item.SetActive(true);
		// The tag tells the player that a vehicle or a train runs it over.
		if (spawnObjectType != SpawnObjectType.TRUNK)
		{
			item.tag = "minigame.traffic.vehicle";
		}
		item.transform.localPosition = new Vector3(-direction * laneHalfWidth, 0, 0);
		// A vehicle going left is turned round, which is how TrafficCarBehavior knows where it looks.
		item.transform.localRotation = direction < 0 ? Quaternion.Euler(0, 180, 0) : Quaternion.identity;
		spawned.Add(item.transform);
		timeToNext = interval * Random.Range(0.75f, 1.25f);
	}
}
