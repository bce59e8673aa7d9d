/*
 * Shows the stored best name and score, and returns to MainMenu when any of keys 1–5 is released.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class HighScores : MonoBehaviour {

	public GUIText guitext;

	public virtual void Awake () {
		// PlayerPrefs gives an empty name and 0 when nothing has been saved yet.
		guitext.text = PlayerPrefs.GetString("highscoreName") + " " + PlayerPrefs.GetInt("highscore");
	}

	public virtual void Update () {
	    if (Input.GetKeyUp ("1") || Input.GetKeyUp ("2")|| Input.GetKeyUp ("3")|| Input.GetKeyUp ("4")|| Input.GetKeyUp ("5"))
        {
            Application.LoadLevel("MainMenu");
        }
	}
}
