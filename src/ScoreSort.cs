/*
 * Builds a standings table. Each team's saved score is read, the copy in sorted is put in
 * descending order, and AssignNames matches each sorted score back to a team so that scores and
 * names land in the ts and tns rows. The player's team (PlayerPrefs "Local") is marked with "*".
 * Every array is indexed up to sorted.Length, so all of them must be at least that long.
 */
using UnityEngine;

[System.Serializable]
public class ScoreSort : MonoBehaviour {

	public int[] standingsScore;
	
	public int[] sorted;
	
	public string[] teams;
	
	public string[] teamSorted;
	
	public GameObject[] ts;
	
	public bool[] bools;
	public bool[] bools1;
	
	public GameObject[] tns;
	
	public virtual void Start () {
		ForLoop ();
	}
	
	public virtual void ForLoop () {
		for (int i = 0; i < sorted.Length; i++) {
			sorted [i] = PlayerPrefs.GetInt ("Score" + teams [i], 0);
			standingsScore [i] = PlayerPrefs.GetInt ("Score" + teams [i], 0);
		}
		SortMe ();
		AssignNames ();
		for (int i = 0; i < sorted.Length; i++) {
			ts [i].GetComponent<TextMesh> ().text = sorted [i].ToString ();
		}
		
	}
	
	public virtual void SortMe () {
		
		System.Array.Sort (sorted);
		System.Array.Reverse (sorted);
	}
	
	/// <summary>
	/// bools marks filled rows and bools1 marks teams already placed, so tied teams keep their
	/// listed order. For example, scores A=3, B=5, C=3 sort to 5,3,3 and fill the rows B, A, C.
	/// </summary>
	public virtual void AssignNames () {
		for (int j = 0; j < sorted.Length; j++) {
			for (int i = 0; i < sorted.Length; i++) {
			
				if ((bools [j] == false) && (bools1 [i] == false) && (standingsScore [i] == sorted [j])) {
					teamSorted [j] = teams [i];
					bools [j] = true;
					bools1 [i] = true;
					tns [j].GetComponent<TextMesh> ().text = teamSorted [j];
					
					if (teamSorted [j] == PlayerPrefs.GetString ("Local")) {
						print (PlayerPrefs.GetString ("Local"));
						print (teamSorted [j]);
						teamSorted [j] = teamSorted [j] + "*";
						tns [j].GetComponent<TextMesh> ().text = teamSorted [j];
						print (teamSorted [j]);
					}
					
				}
			}
			
		}
		
	}
	
	public virtual void Main () {
	}	
}
