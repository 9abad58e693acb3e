/*
 * Builds the opponent list for the team index saved under the PlayerPrefs key "ci": from the eight
 * names Mumbai, Chennai, Delhi, Goa, Kerala, Pune, United India and Kolkata, it drops the one at
 * index ci and keeps the other seven in order. It then shows the n-th of them (counting from 1) on
 * this object's TextMesh and saves all seven as "Ot1" through "Ot7". Start and OpponentTeam run
 * the same steps.
 */
using System;
using UnityEngine;

[Serializable]
public class opponentTeamSet : MonoBehaviour {
    /// <summary>
    /// Position, counting from 1, of the name shown; must lie between 1 and the length of teams,
    /// since n of 0 reads index -1 and throws.
    /// </summary>
    public int n;
    /// <summary>
    /// Holds the last value read from "ci"; each Start or OpponentTeam call overwrites it, so an
    /// inspector value does not last.
    /// </summary>
    public int n1;
    /// <summary>
    /// Needs at least seven slots, because the branches write and the saves read indices 0 to 6.
    /// </summary>
    public string[] teams;

    public virtual void Start() {
        // A missing key reads as 0, so with no saved choice Mumbai is the name left out.
        n1 = PlayerPrefs.GetInt ("ci", 0);
        if (n1 == 0) {
            teams [0] = "Chennai";
            teams [1] = "Delhi";
            teams [2] = "Goa";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 1) {
            teams [0] = "Mumbai";
            teams [1] = "Delhi";
            teams [2] = "Goa";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 2) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Goa";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        // Example: ci of 3 leaves out Goa, giving Mumbai, Chennai, Delhi, Kerala, Pune, United
        // India, Kolkata; with n of 4 the label reads Kerala.
        if (n1 == 3) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 4) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 5) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Kerala";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 6) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Kerala";
            teams [5] = "Pune";
            teams [6] = "Kolkata";
        }
        if (n1 == 7) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Kerala";
            teams [5] = "Pune";
            teams [6] = "United India";
        }
        // A ci outside 0 to 7 matches no branch, so teams keeps its earlier contents and the label
        // and saves use those.
        transform.GetComponent<TextMesh> ().text = teams [n-1];
        // Keys Ot1 to Ot7 receive teams[0] to teams[6] in order, replacing any earlier values.
        PlayerPrefs.SetString ("Ot1", teams [0]);
        PlayerPrefs.SetString ("Ot2", teams [1]);
        PlayerPrefs.SetString ("Ot3", teams [2]);
        PlayerPrefs.SetString ("Ot4", teams [3]);
        PlayerPrefs.SetString ("Ot5", teams [4]);
        PlayerPrefs.SetString ("Ot6", teams [5]);
        PlayerPrefs.SetString ("Ot7", teams [6]);
    }

    /// <summary>
    /// Rereads "ci" and repeats every step of Start, so calling it after "ci" changes updates the
    /// label and the Ot keys without reloading the scene.
    /// </summary>
    public virtual void OpponentTeam() {
        n1 = PlayerPrefs.GetInt ("ci", 0);
        if (n1 == 0) {
            teams [0] = "Chennai";
            teams [1] = "Delhi";
            teams [2] = "Goa";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 1) {
            teams [0] = "Mumbai";
            teams [1] = "Delhi";
            teams [2] = "Goa";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 2) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Goa";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 3) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Kerala";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 4) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Pune";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 5) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Kerala";
            teams [5] = "United India";
            teams [6] = "Kolkata";
        }
        if (n1 == 6) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Kerala";
            teams [5] = "Pune";
            teams [6] = "Kolkata";
        }
        if (n1 == 7) {
            teams [0] = "Mumbai";
            teams [1] = "Chennai";
            teams [2] = "Delhi";
            teams [3] = "Goa";
            teams [4] = "Kerala";
            teams [5] = "Pune";
            teams [6] = "United India";
        }
        // n is not reread, so the label uses whatever n the component holds when this is called.
        transform.GetComponent<TextMesh> ().text = teams [n-1];
        PlayerPrefs.SetString ("Ot1", teams [0]);
        PlayerPrefs.SetString ("Ot2", teams [1]);
        PlayerPrefs.SetString ("Ot3", teams [2]);
        PlayerPrefs.SetString ("Ot4", teams [3]);
        PlayerPrefs.SetString ("Ot5", teams [4]);
        PlayerPrefs.SetString ("Ot6", teams [5]);
        PlayerPrefs.SetString ("Ot7", teams [6]);
    }
}
