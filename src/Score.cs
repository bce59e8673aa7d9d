/*
 * Displays the x position times 100 as the score, truncated, so x = 12.345 shows 1234.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Score : MonoBehaviour {


	public int score;
	public GUIText guitext;
	private GUIText gui;
	private Camera myCamera;
	private float y;
	private float x;
	
	
	public virtual void Update () {
		score = (int)(transform.position.x * 100);
		guitext.text = score.ToString();		
	}
}
