/*
 * SetTeam reads the saved local and visiting team names (default "Mumbai" and "Kolkata"), picks
 * the matching roster array for each, and writes the first eleven names into the myplayers and
 * otherplayers TextMesh objects. Names must match exactly; if none matches, mp or op keeps
 * whatever it held before. Every roster and both object arrays need at least eleven entries. If
 * both names are the same, mp and op point to the same array.
 */
using UnityEngine;

[System.Serializable]
public class TeamAssign : MonoBehaviour {
	
	public GameObject[] myplayers;
	public GameObject[] otherplayers;
	
	public string[] mumbaiplayers;
	public string[] chennaiplayers;
	public string[] delhiplayers;
	public string[] goaplayers;
	public string[] keralaplayers;
	public string[] puneplayers;
	public string[] unitedindiaplayers;
	public string[] kolkataplayers;
	
	public string[] mp;
	public string[] op;
	
	
	public string local;
	public string visit;
	
	
	
	
	public virtual void SetTeam () {
		
		local = PlayerPrefs.GetString ("Local", "Mumbai");
		visit = PlayerPrefs.GetString ("Visit", "Kolkata");
		// Separate ifs rather than else-ifs; at most one can match, since each compares against a
		// different name.
		if (local == "Mumbai")
			mp = mumbaiplayers;
		if (local == "Chennai")
			mp = chennaiplayers;
		if (local == "Delhi")
			mp = delhiplayers;
		if (local == "Goa")
			mp = goaplayers;
		if (local == "Kerala")
			mp = keralaplayers;
		if (local == "Pune")
			mp = puneplayers;
		if (local == "United India")
			mp = unitedindiaplayers;
		if (local == "Kolkata")
			mp = kolkataplayers;
		
		if (visit == "Mumbai")
			op = mumbaiplayers;
		if (visit == "Chennai")
			op = chennaiplayers;
		if (visit == "Delhi")
			op = delhiplayers;
		if (visit == "Goa")
			op = goaplayers;
		if (visit == "Kerala")
			op = keralaplayers;
		if (visit == "Pune")
			op = puneplayers;
		if (visit == "United India")
			op = unitedindiaplayers;
		if (visit == "Kolkata")
			op = kolkataplayers;
		
		myplayers [0].GetComponent<TextMesh> ().text = mp [0];
		myplayers [1].GetComponent<TextMesh> ().text = mp [1];
		myplayers [2].GetComponent<TextMesh> ().text = mp [2];
		myplayers [3].GetComponent<TextMesh> ().text = mp [3];
		myplayers [4].GetComponent<TextMesh> ().text = mp [4];
		myplayers [5].GetComponent<TextMesh> ().text = mp [5];
		myplayers [6].GetComponent<TextMesh> ().text = mp [6];
		myplayers [7].GetComponent<TextMesh> ().text = mp [7];
		myplayers [8].GetComponent<TextMesh> ().text = mp [8];
		myplayers [9].GetComponent<TextMesh> ().text = mp [9];
		myplayers [10].GetComponent<TextMesh> ().text = mp [10];
		
		otherplayers [0].GetComponent<TextMesh> ().text = op [0];
		otherplayers [1].GetComponent<TextMesh> ().text = op [1];
		otherplayers [2].GetComponent<TextMesh> ().text = op [2];
		otherplayers [3].GetComponent<TextMesh> ().text = op [3];
		otherplayers [4].GetComponent<TextMesh> ().text = op [4];
		otherplayers [5].GetComponent<TextMesh> ().text = op [5];
		otherplayers [6].GetComponent<TextMesh> ().text = op [6];
		otherplayers [7].GetComponent<TextMesh> ().text = op [7];
		otherplayers [8].GetComponent<TextMesh> ().text = op [8];
		otherplayers [9].GetComponent<TextMesh> ().text = op [9];
		otherplayers [10].GetComponent<TextMesh> ().text = op [10];
	}
	
	public virtual void Main () {
	}	
}
