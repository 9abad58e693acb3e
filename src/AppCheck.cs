/*
 * Installed adds 500,000 to the saved Cash (10,000 when the key is unset), shows the total with
 * thousands separators, and sets the Rewarded and RoadTripInstalled keys; NotInstalled only logs.
 */
using UnityEngine;

[System.Serializable]
public class AppCheck : MonoBehaviour {
	public GameObject cashText;
	public void Installed() {
	  PlayerPrefs.SetInt("Rewarded", 1);
      int cash = PlayerPrefs.GetInt("Cash",10000);
      cash = cash + 500000;
      PlayerPrefs.SetInt("Cash", cash);
      cashText.GetComponent<TextMesh>().text = cash.ToString("n0");
	  PlayerPrefs.SetString("RoadTripInstalled", "yes");
	}

	public void NotInstalled() {
	  print("Nothing");
	}

	public void Main() {
	}
}
