/*
 * Blows up this object when it hits an asteroid's rigidbody or a DeathZone collider, spawning the
 * explosion prefab where it stood.
 */
using UnityEngine;

public class CAsteroidCollision : MonoBehaviour {
	
public GameObject explosion;
public GameObject asteroid;

	// Use this for initialization
	void Start () {
	}

void OnCollisionEnter(Collision col)
{
	if (col.rigidbody != null && col.rigidbody.gameObject.tag == "Asteroid") {
		Debug.Log ("colliding with an asteroid");
	    Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
		
		Destroy(gameObject);
	}
		
	
	// Tests the collider's object, so static colliders without a rigidbody also count.
	if (col.collider != null && col.collider.gameObject.tag == "DeathZone") {
		Debug.Log ("destroy the initial asteroid");
		Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
		
		Destroy(gameObject);	
	}
}
}
