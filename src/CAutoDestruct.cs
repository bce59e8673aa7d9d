/*
 * Destroys its GameObject one second after Start, through a coroutine started there.
 */
using UnityEngine;
using System.Collections;

public class CAutoDestruct : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(autodestruction());
	}
	
	IEnumerator autodestruction () {
		
	yield return new WaitForSeconds(1);
        Destroy(gameObject);
	}
}
