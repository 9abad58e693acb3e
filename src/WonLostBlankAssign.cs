/*
 * Loads fourteen saved level-completion values from PlayerPrefs at startup and blanks the matching
 * TextMesh labels. Keys LevelCompleteh1 to h7 fill hwlbints and keys LevelCompletea1 to a7 fill
 * awlbints, each reading 0 when the key is absent. The loop then pairs index i of each int array
 * with index i of hwlb or awlb.
 */
using UnityEngine;

[System.Serializable]
public class WonLostBlankAssign : MonoBehaviour
{
	public GameObject[] homeb;
	public GameObject[] awayb;
	public GameObject[] hwlb;
	public GameObject[] awlb;
	public int[] hwlbints;
	public int[] awlbints;

	// Use this for initialization
	public virtual void Start ()
	{
		// hwlbints, awlbints, hwlb and awlb each need at least seven elements, or the indexing
		// throws IndexOutOfRangeException.
		hwlbints[0] = PlayerPrefs.GetInt("LevelCompleteh1",0);
		hwlbints[1] = PlayerPrefs.GetInt("LevelCompleteh2",0);
		hwlbints[2] = PlayerPrefs.GetInt("LevelCompleteh3",0);
		hwlbints[3] = PlayerPrefs.GetInt("LevelCompleteh4",0);
		hwlbints[4] = PlayerPrefs.GetInt("LevelCompleteh5",0);
		hwlbints[5] = PlayerPrefs.GetInt("LevelCompleteh6",0);
		hwlbints[6] = PlayerPrefs.GetInt("LevelCompleteh7",0);
		awlbints[0] = PlayerPrefs.GetInt("LevelCompletea1",0);
		awlbints[1] = PlayerPrefs.GetInt("LevelCompletea2",0);
		awlbints[2] = PlayerPrefs.GetInt("LevelCompletea3",0);
		awlbints[3] = PlayerPrefs.GetInt("LevelCompletea4",0);
		awlbints[4] = PlayerPrefs.GetInt("LevelCompletea5",0);
		awlbints[5] = PlayerPrefs.GetInt("LevelCompletea6",0);
		awlbints[6] = PlayerPrefs.GetInt("LevelCompletea7",0);
		for (int i = 0; i < 7; i++)
		{
			// Values 0 through 3 clear the label, while any other stored value leaves its scene
			// text unchanged.
			if (hwlbints[i] == 0)
				hwlb[i].GetComponent<TextMesh>().text = string.Empty;
			if (awlbints[i] == 0)
				awlb[i].GetComponent<TextMesh>().text = string.Empty;
			if (hwlbints[i] == 1)
				hwlb[i].GetComponent<TextMesh>().text = string.Empty;
			if (awlbints[i] == 1)
				awlb[i].GetComponent<TextMesh>().text = string.Empty;
			if (hwlbints[i] == 2)
				hwlb[i].GetComponent<TextMesh>().text = string.Empty;
			if (awlbints[i] == 2)
				awlb[i].GetComponent<TextMesh>().text = string.Empty;
			if (hwlbints[i] == 3)
				hwlb[i].GetComponent<TextMesh>().text = string.Empty;
			if (awlbints[i] == 3)
				awlb[i].GetComponent<TextMesh>().text = string.Empty;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {}
	
	public virtual void Main () {}
}
