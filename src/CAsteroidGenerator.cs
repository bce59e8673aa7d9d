/*
 * Spawns waves of asteroids ahead of the avatar on a shrinking timer. Each Update checks the level
 * clock. When a wave is due, it recomputes the shared minimum x push from the avatar's x position,
 * picks a formation name at random and calls the method of that name through SendMessage. Every
 * formation clones the asteroid prefab about 100 units ahead of the avatar and writes a push
 * vector into each clone's CAsteroidMovement. Most formations then add a tail of scattered
 * asteroids, and the tail grows with the distance travelled.
 */
using UnityEngine;

public class CAsteroidGenerator : MonoBehaviour {
	public GameObject asteroid;
	public Transform avatar;
	
	/// <summary>
	/// Level time after which the next wave may spawn; starting at 10 holds the first wave back for
	/// ten seconds.
	/// </summary>
	private float lastGeneration = 10f;
	private int minXSpeed = 0;
	private int maxXSpeed = 0;
	private int minYSpeed = 0;
	private int maxYSpeed = 0;
	private int minZspeed = 0;
	private int maxZspeed = 0;
	private float minYRange;
	private float maxYRange;
	private float minZRange;
	private float maxZRange;
	private float minXRange;
	private float maxXRange;
	/// <summary>
	/// Read from PlayerPrefs in Start, with 2 when nothing is stored; it scales both spawn counts
	/// and asteroid pushes.
	/// </summary>
	private int difficulty = 1;
	private int baseGeneration;
	private float frequenceGeneration;
	/// <summary>
	/// Seconds between waves; Update lowers it by one after each wave, never below one.
	/// </summary>
	private float baseIntervalle = 10f;
	/// <summary>
	/// Most negative x push allowed; Update sets it just before each formation runs.
	/// </summary>
	private int vitMin;
	
	// formations
	private string[] patterns = {"Croix", "CroixDiagonale", "H", "HAllonge", "Chaos"};
	
	
	// Use this for initialization
	void Start () {
		difficulty = PlayerPrefs.GetInt("difficulty", 2);
		// Base asteroid count for Chaos, e.g. difficulty 2 gives 10.
		baseGeneration = difficulty * 5;
	}
	
	// Update is called once per frame
	void Update () {
		if (lastGeneration < Time.timeSinceLevelLoad) {
			// Grows more negative as the avatar advances: x = 500 at difficulty 2 gives -(75 +
			// 100) = -175, so pushes are drawn from -175 to -51. At x = 0 it is -75.
			vitMin = -1 * (75 + (int)(avatar.position.x * difficulty / 10f));
			SendMessage(patterns[Random.Range(0, patterns.Length)]);
			// From the start value of 10, the gaps between waves run 9, 8, 7 … seconds, and from
			// the ninth gap on a wave comes every second.
			baseIntervalle -= 1f;
			baseIntervalle = Mathf.Max(baseIntervalle, 1);
			lastGeneration = Time.timeSinceLevelLoad + baseIntervalle;
		}
	}
	
	
/// <summary>
/// Scatters a random cloud: one asteroid per whole 100 units of avatar x, plus baseGeneration. For
/// example, x = 350 at difficulty 2 gives 3 + 10 = 13.
/// </summary>
void Chaos () {
	float rapport = avatar.position.x / 100;
	
	int count = (int)rapport;
	count += baseGeneration;
	
	for (int i = 0; i < count; i ++) {
			// Integer Random.Range excludes its upper bound. Clones land 50 to 99 units ahead and
			// within -8 to 7 of the avatar's z. Their y runs from -8 to 7 in world space, not
			// around the avatar.
			GameObject go = Instantiate(asteroid, new Vector3(avatar.position.x + Random.Range(50, 100), Random.Range(-8, 8), avatar.position.z + Random.Range(-8, 8)), Quaternion.identity) as GameObject;
		CAsteroidMovement cam = go.GetComponent<CAsteroidMovement>();
		// The push is set right after Instantiate and before the clone's Start runs, which is
		// where CAsteroidMovement applies it as a force.
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * 5), Random.Range(-10, 10), Random.Range(-10, 10));
	}
}

/// <summary>
/// Builds a plus sign 100 units ahead: a centre asteroid plus four more per loop pass, offset along
/// z and y, followed by the random tail.
/// </summary>
void Croix () { 
	int i = 1;
	float offsetZ = 3;
	
	GameObject go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y, avatar.position.z), Quaternion.identity) as GameObject;
	CAsteroidMovement cam = go.GetComponent<CAsteroidMovement>();
	// The centre's push is scaled by 5, while the arms are scaled by difficulty.
	cam.direction = new Vector3 ((Random.Range(vitMin, -50) * 5), 0f, 0f);
	
	// i takes 1 then 5, so the loop runs twice with offsets 3 and 5, placing 1 + 8 = 9 asteroids
	// in the plus.
	while (i < 8) {
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y, avatar.position.z + offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y, avatar.position.z - offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y+offsetZ, avatar.position.z), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y-offsetZ, avatar.position.z), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		i += 4;
		offsetZ += 2;
	}
	
	 // The tail count is the avatar's x over 50 × difficulty, rounded down: x = 400 at difficulty
	 // 2 gives 4. Below 50 × difficulty it is zero and the loop is skipped.
	 i = Mathf.FloorToInt(avatar.position.x / (50 * difficulty));
	
	while (i > 0) {
		go = Instantiate(asteroid, new Vector3(avatar.position.x + Random.Range(50, 100), Random.Range(-8, 8), avatar.position.z + Random.Range(-8, 8)), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * 5), Random.Range(-10, 10), Random.Range(-10, 10));
		i--;
	}
}


/// <summary>
/// Like Croix turned 45 degrees, with arms along the diagonals where y and z both shift by the
/// offset.
/// </summary>
void CroixDiagonale () { 
	int i = 1;
	float offsetZ = 3;
	
	GameObject go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y, avatar.position.z), Quaternion.identity) as GameObject;
	CAsteroidMovement cam = go.GetComponent<CAsteroidMovement>();
	// The centre moves at exactly vitMin, with no random draw.
	cam.direction = new Vector3 (vitMin, 0f, 0f);
	
	while (i < 8) {
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + offsetZ, avatar.position.z + offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y - offsetZ, avatar.position.z - offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y+offsetZ, avatar.position.z-offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y-offsetZ, avatar.position.z+offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
		i += 4;
		offsetZ += 2;
	}
	
	 i = Mathf.FloorToInt(avatar.position.x / (50 * difficulty));
	
	while (i > 0) {
		go = Instantiate(asteroid, new Vector3(avatar.position.x + Random.Range(50, 100), Random.Range(-8, 8), avatar.position.z + Random.Range(-8, 8)), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * 5), Random.Range(-10, 10), Random.Range(-10, 10));
		i--;
	}
}

/// <summary>
/// Two vertical columns of five, at z + 3 and z - 3, with y from -7 to 7 in steps of 3.5, around a
/// centre asteroid, then the random tail.
/// </summary>
void H () { 
	int i = 1;
	float offsetZ = 3;
	
	GameObject go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y, avatar.position.z), Quaternion.identity) as GameObject;
	CAsteroidMovement cam = go.GetComponent<CAsteroidMovement>();
	cam.direction = new Vector3 (vitMin, 0f, 0f);
	
	// i takes 1 then 6, so there are two passes; flipping offsetZ's sign puts the second column on
	// the other side.
	while (i < 10) {
	
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y - 7, avatar.position.z + offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
	
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y - 3.5f, avatar.position.z + offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y,  avatar.position.z + offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
	
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + 7, avatar.position.z + offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + 3.5f,  avatar.position.z + offsetZ), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	offsetZ *= -1;
	i += 5;
	}
	
	 i = Mathf.FloorToInt(avatar.position.x / (50 * difficulty));
	
	while (i > 0) {
		go = Instantiate(asteroid, new Vector3(avatar.position.x + Random.Range(50, 100), Random.Range(-8, 8), avatar.position.z + Random.Range(-8, 8)), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * 5), Random.Range(-10, 10), Random.Range(-10, 10));
		i--;
	}
}

/// <summary>
/// The H on its side: two horizontal rows of five, at y + 3 and y - 3, with z from -7 to 7, then
/// the random tail.
/// </summary>
void HAllonge () { 
	int i = 1;
	float offsetZ = 3;
	
	GameObject go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y, avatar.position.z), Quaternion.identity) as GameObject;
	CAsteroidMovement cam = go.GetComponent<CAsteroidMovement>();
	cam.direction = new Vector3 (vitMin, 0f, 0f);
	
	while (i < 10) {
	
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + offsetZ, avatar.position.z + 7f), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
	
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + offsetZ, avatar.position.z + 3.5f), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + offsetZ, avatar.position.z), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
	
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + offsetZ, avatar.position.z - 3.5f), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	go = Instantiate(asteroid, new Vector3(avatar.position.x + 100f,avatar.position.y + offsetZ, avatar.position.z - 7f), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * difficulty), 0f, 0f);
		
	offsetZ *= -1;
	i += 5;
	}
	i = Mathf.FloorToInt(avatar.position.x / (50 * difficulty));
	
	while (i > 0) {
		go = Instantiate(asteroid, new Vector3(avatar.position.x + Random.Range(50, 100), Random.Range(-8, 8), avatar.position.z + Random.Range(-8, 8)), Quaternion.identity) as GameObject;
		cam = go.GetComponent<CAsteroidMovement>();
		cam.direction = new Vector3 ((Random.Range(vitMin, -50) * 5), Random.Range(-10, 10), Random.Range(-10, 10));
		i--;
	}
}
}
