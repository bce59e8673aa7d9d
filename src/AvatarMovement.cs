/*
 * Flies the avatar with five held keys, each driving its own speed that ramps up while held and
 * decays after release. Key 1 pushes right, 5 left, 2 up, 4 down and 3 forward. Every frame the
 * opposing pairs are subtracted and applied as a force in the avatar's local frame.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AvatarMovement : MonoBehaviour {

	/// <summary>
	/// Both rates apply per frame, not per second: reaching the side cap of 10 takes 1000 held
	/// frames, and decaying from it takes 2000.
	/// </summary>
	public float accelerationSpeed = 0.01f;
	public float decelerationSpeed = 0.005f;

	private float rightSpeed = 0;
	private float rightMaxSpeed = 10;
	/// <summary>
	/// True means the axis is decaying. A key press sets it false and the key's release sets it
	/// true again.
	/// </summary>
	private bool decelerationRight = true;

	private float leftSpeed = 0;
	private float leftMaxSpeed = 10;
	private bool decelerationLeft = true;

	private float upSpeed = 0;
	private float upMaxSpeed = 10;
	private bool decelerationUp = true;

	private float downSpeed = 0;
	private float downMaxSpeed = 10;
	private bool decelerationDown = true;

	private float frontSpeed = 0;
	private float frontMaxSpeed = 30;
	private bool decelerationFront = true;

	public virtual void Update () {
		//Control->RIGHT
		if (Input.GetKeyDown ("1")) {
			//increase the speed (right)
			decelerationRight = false;
		}
		else if(Input.GetKeyUp("1")){
			//decrease the speed (right)
			decelerationRight = true;
		}
		if(!decelerationRight){
			// The cap is checked before adding, so the speed can end one step past its maximum.
			// The decay check likewise lets it end slightly below zero, e.g. 0.003 − 0.005 =
			// −0.002.
			if(rightSpeed < rightMaxSpeed){
				rightSpeed += accelerationSpeed;
			}
		}
		if(decelerationRight){
			if(rightSpeed > 0){
				rightSpeed -= decelerationSpeed;
			}
		}
		
		//Control->LEFT
		if (Input.GetKeyDown ("5")) {
			//increase the speed (left)
			decelerationLeft = false;
		}
		else if(Input.GetKeyUp("5")){
			//decrease the speed (left)
			decelerationLeft = true;
		}
		if(!decelerationLeft){
			if(leftSpeed < leftMaxSpeed){
				leftSpeed += accelerationSpeed;
			}
		}
		if(decelerationLeft){
			if(leftSpeed > 0){
				leftSpeed -= decelerationSpeed;
			}
		}
		
		//Control->UP
		if (Input.GetKeyDown ("2")) {
			//increase the speed (up)
			decelerationUp = false;
		}
		else if(Input.GetKeyUp("2")){
			//decrease the speed (up)
			decelerationUp = true;
		}
		if(!decelerationUp){
			if(upSpeed < upMaxSpeed){
				upSpeed += accelerationSpeed;
			}
		}
		if(decelerationUp){
			if(upSpeed > 0){
				upSpeed -= decelerationSpeed;
			}
		}
		
		//Control->DOWN
		if (Input.GetKeyDown ("4")) {
			//increase the speed (down)
			decelerationDown = false;
		}
		else if(Input.GetKeyUp("4")){
			//decrease the speed (down)
			decelerationDown = true;
		}
		if(!decelerationDown){
			if(downSpeed < downMaxSpeed){
				downSpeed += accelerationSpeed;
			}
		}
		if(decelerationDown){
			if(downSpeed > 0){
				downSpeed -= decelerationSpeed;
			}
		}

		//Control->FRONT
		if (Input.GetKeyDown ("3")) {
			decelerationFront = false;
		}
		else if(Input.GetKeyUp("3")){
			decelerationFront = true;
		}
		if(!decelerationFront){
			if(frontSpeed < frontMaxSpeed){
				frontSpeed += accelerationSpeed;
			}
		}
		if(decelerationFront){
			if(frontSpeed > 0){
				frontSpeed -= decelerationSpeed;
			}
		}
		

		//Apply force to the object
		gameObject.rigidbody.AddRelativeForce(new Vector3(upSpeed - downSpeed, 0, leftSpeed - rightSpeed));
		// Forward thrust uses world x whatever the rotation, while the side and vertical thrust
		// above follows the avatar's facing.
		gameObject.rigidbody.AddForce(new Vector3(frontSpeed, 0, 0)); 
	}
}
