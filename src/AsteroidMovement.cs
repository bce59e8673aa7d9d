/*
 * Moves an asteroid and highlights it while it is headed at the player, destroying it once it
 * falls 3 units behind the avatar in x.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AsteroidMovement : MonoBehaviour {

	public Vector3 direction = new Vector3(0,0,0);
	private Transform avatar;
	
	private RaycastHit hit;


	public virtual void Awake () {
		avatar = GameObject.Find("Avatar").transform;
	}
	
	public virtual void Start () {
		// Direction is set by the generator right after spawning, before Start runs, so this
		// single push uses it.
		rigidbody.AddForce(direction);
	}
	
	public virtual void Update () {	

		// The ray follows the launch direction, not the current velocity, and the Halo is lit only
		// when the first hit is tagged Player.
		if(Physics.Raycast(transform.position,direction,out hit))
		{
			if(hit.transform.tag == "Player")
			{
				Debug.Log("colliding avatar!!");
				((Behaviour)GetComponent("Halo")).enabled = true;
			}
			else{
				((Behaviour)GetComponent("Halo")).enabled = false;
			}
		}else
		{
			((Behaviour)GetComponent("Halo")).enabled = false;
		}
		
		//Destroy the asteroid if behind the avatar
		if (transform.position.x < avatar.position.x - 3){
			Object.Destroy(gameObject);
		}
	}
}
