/*
 * Handles contacts both for the player and for other objects using this script, with isPlayer
 * taken from the Player tag in Awake. A player struck by an asteroid's rigidbody destroys both and
 * reloads the current level. Touching a DeathZone collider reloads it too. Any other object only
 * destroys itself on either contact.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Collisions : MonoBehaviour {

	public GameObject explosion;
	public GameObject asteroid;
	public Transform avatar;
	private bool isPlayer;

	public virtual void OnCollisionEnter(Collision col){
		if(isPlayer){
			if(col.rigidbody != null){ 
				if( col.rigidbody.gameObject.tag == "Asteroid"){ 
					Destroy(col.rigidbody.gameObject);
					Destroy(gameObject);
					Application.LoadLevel(Application.loadedLevel);
				}
			}
			if(col.collider != null) {
				if(col.collider.gameObject.tag == "DeathZone"){
					Destroy(gameObject);
					Application.LoadLevel(Application.loadedLevel);
				}
			}
		}else{
			if(col.rigidbody != null){ 
				if( col.rigidbody.gameObject.tag == "Asteroid"){ 
					Destroy(gameObject);
				}
			}if(col.collider != null) {
				if(col.collider.gameObject.tag == "DeathZone"){
					Destroy(gameObject);
				}
			}
		}
	}



	public virtual void Awake () {
		if(gameObject.tag == "Player"){
			isPlayer = true;
		}
		avatar = GameObject.FindWithTag("Player").transform;
	}
}
