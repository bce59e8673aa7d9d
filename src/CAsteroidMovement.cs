using UnityEngine;

public class CAsteroidMovement : MonoBehaviour {
	
public Vector3 direction = new Vector3(0f, 0f, 0f);
	
private Transform avatar;
	
	void Awake () {
		// Needs an object named exactly "Avatar" in the scene; otherwise Find returns null and
		// this throws.
		avatar = GameObject.Find("Avatar").transform;
	}
	
	// Use this for initialization
	void Start () {
		// Force is applied once at start, so direction must be set right after Instantiate, before
		// Start runs.
		rigidbody.AddForce(direction);
	}
	
	// Update is called once per frame
	void Update () {
		// Removed once it is 3 units behind the player on x.
		if (transform.position.x < avatar.position.x - 3) {
			Destroy(gameObject);
		}
	}
}
