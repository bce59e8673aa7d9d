/*
 * Ends the run when the avatar hits an asteroid or a DeathZone: starts a black camera fade, stops
 * movement and later enables score entry.
 */
using UnityEngine;
using System.Collections;

public class CAvatarCollision : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Movement stops at once; CTypingScore is enabled two seconds later.
	/// </summary>
	IEnumerator EnterScore ()
{
	GetComponent<AvatarMovement>().enabled = false;
	yield return new WaitForSeconds (2);
	GetComponent<CTypingScore>().enabled = true;
}
	
	void OnCollisionEnter(Collision col) {
		if (col.rigidbody != null && col.rigidbody.gameObject.tag == "Asteroid") {
			Destroy(col.rigidbody.gameObject);
			GetComponent<CameraFade>().StartFade(Color.black,2);
StartCoroutine("EnterScore");
		}
		
		if (col.collider != null && col.collider.gameObject.tag == "DeathZone") {
			GetComponent<CameraFade>().StartFade(Color.black,2);
			StartCoroutine("EnterScore");
		}
	}
}
