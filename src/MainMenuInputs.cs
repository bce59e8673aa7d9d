using System;
using UnityEngine;

/// <summary>
/// Mono-era attribute; no fields to serialize.
/// </summary>
[Serializable]
public class MainMenuInputs : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void Update()
    {
        // go to leaderboard
        if (Input.GetKeyUp("1"))
        {
            // Key-up, not key-down, so a held key fires once; the else-if chain means only the
            // first matching key in one frame acts, with 1 taking priority.
            Application.LoadLevel("Leaderboard");
        }

        // set difficulty to 2 and go to game
        else if (Input.GetKeyUp("2"))
        {
            // set level of difficulty in player prefs
            PlayerPrefs.SetInt("difficulty", 2);

            // go to game
            Application.LoadLevel("Game");
        }

        // set difficulty to 3 and go to game
        else if (Input.GetKeyUp("3"))
        {
            // Same key the Game scene reads; only 2 to 5 are ever written here.
            PlayerPrefs.SetInt("difficulty", 3);
            Application.LoadLevel("Game");
        }

        // set difficulty to 4 and go to game
        else if (Input.GetKeyUp("4"))
        {
            PlayerPrefs.SetInt("difficulty", 4);
            Application.LoadLevel("Game");
        }

        // set difficulty to 5 and go to game
        else if (Input.GetKeyUp("5"))
        {
            PlayerPrefs.SetInt("difficulty", 5);
            Application.LoadLevel("Game");
        }
    }
}
