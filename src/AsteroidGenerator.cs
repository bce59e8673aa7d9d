/*
 * Spawns waves of asteroids ahead of the avatar on a timer. Awake maps the difficulty to the name
 * of a wave method. Update starts that method by name once the level time passes lastGeneration,
 * then pushes lastGeneration forward. Each spawned asteroid gets a random direction that
 * AsteroidMovement applies as a force.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AsteroidGenerator : MonoBehaviour {

	private int difficulty= 1;
	public Transform avatar;
	public GameObject asteroid;
	private int lastGeneration;
	private string generationFunction;

	private int minXSpeed;
	private int maxXSpeed;
	private int minYSpeed;
	private int maxYSpeed;
	private int minZspeed;
	private int maxZspeed;

	private int minYRange;
	private int maxYRange;
	private int minZRange;
	private int maxZRange;
	private int minXRange;
	private int maxXRange;

	private int baseGeneration;
	private float frequenceGeneration;

	public virtual void Awake () {
		// Difficulty values outside 1–5 leave generationFunction null.
		switch (difficulty)
		{
			case 1:
				generationFunction = "generationLevel1";
				break;
			case 2:
				generationFunction = "generationLevel2";
				break;
			case 3:
				generationFunction = "generationLevel3";
				break;
			case 4:
				generationFunction = "generationLevel4";
				break;
			case 5:
				generationFunction = "generationLevel5";
				break;
		}
		Debug.Log("generation function: " + generationFunction);
	}
	
	public virtual void Update () {
		Debug.Log("I m going to generate asteroid");	
		if(lastGeneration < Time.timeSinceLevelLoad)
		{
			StartCoroutine(generationFunction);	
			// 5 / difficulty is integer division, giving gaps of 5, 2, 1, 1 and 1 seconds for
			// difficulty 1–5. The cast truncates, so at time 12.7 with difficulty 1 the next wave
			// is due after 17.
			lastGeneration = (int) (Time.timeSinceLevelLoad + 5 / difficulty);
		}
	}

	public virtual void generationLevel1(){
		Debug.Log("difficulty 1");
		// Wave size grows by one per 100 units of avatar x: at x = 250 it is (int)(2.5 + 10) = 12.
		var asteroidGenerate = (int)( avatar.position.x / 100 + 10);
		
		for(int i=0; i<asteroidGenerate; i++)
		{
			//Generation
			GameObject a;
			// Integer Random.Range excludes its max, so asteroids appear 75–149 units ahead in x,
			// −3..2 in y and −5..4 in z from the avatar. Their direction has x in −300..−51,
			// pointing back toward the avatar, and y and z as multiples of 10 in −100..90.
			a = (GameObject)Object.Instantiate(asteroid, new Vector3(avatar.position.x + Random.Range(75, 150), avatar.position.y + Random.Range(-3, 3), avatar.position.z + Random.Range(-5, 5)), Quaternion.identity);
			//Movement
			((AsteroidMovement)a.GetComponent("AsteroidMovement")).direction = new Vector3(Random.Range(-300, -50), Random.Range(-10, 10)*10, Random.Range(-10, 10)*10);
			
		}
	}
	public virtual void generationLevel2(){
		
	}
	public virtual void generationLevel3(){
		
	}
	public virtual void generationLevel4(){
		
	}
	public virtual void generationLevel5(){
		
	}
}
