/*
 * Builds a name from each frame's Input.inputString, with a backspace dropping the last character;
 * Enter or return with a name saves the Score component's score and the name only when the score
 * beats the stored best, then opens the Leaderboard level.
 */
using UnityEngine;

public class CTypingScore : MonoBehaviour {
	
	private string playerName = "";
	
	// Update is called once per frame
	void Update () {
		foreach (char c in Input.inputString) {
			if (c == '\b') {
				if (playerName.Length > 0)
					playerName = playerName.Substring(0, playerName.Length - 1);
			}
			else if (c == '\n' || c == '\r') {
				// Enter with no name does nothing.
				if (playerName.Length > 0) {
					int score = GetComponent<Score>().score;
					if (score > PlayerPrefs.GetInt("highscore", 0)) {
						PlayerPrefs.SetInt("highscore", score);
						PlayerPrefs.SetString("highscoreName", playerName);
					}
					Application.LoadLevel("Leaderboard");
				}
			}
			else {
				playerName += c;
			}
		}
	}
	
	void OnGUI () {
		GUI.Label(new Rect(440, 380, 400, 40), playerName + " : " + GetComponent<Score>().score);
	}
}
