/*
 * Shows the team name from the "Local" pref, defaulting to "Mumbai", on this object's TextMesh at
 * start; MyTeam rewrites it later, but only when the "Reset" pref was 0 at start.
 */
using UnityEngine;

[System.Serializable]
public class SetTeamName : MonoBehaviour {
	
	public string team;
	public int reset;
	
	public virtual void Start () {
		reset = PlayerPrefs.GetInt ("Reset");
		team = PlayerPrefs.GetString ("Local", "Mumbai");
		TextMesh tm = transform.GetComponent<TextMesh> ();
		
		tm.text = team;
	}
	
	/// <summary>
	/// Refreshes only if "Reset" was 0 when Start ran.
	/// </summary>
	public virtual void MyTeam () {
		if (reset == 0) {
			team = PlayerPrefs.GetString ("Local", "Mumbai");
			TextMesh tm = transform.GetComponent<TextMesh> ();
			
			tm.text = team;
		}
	}
	
	public virtual void Main () {
	}	
}
