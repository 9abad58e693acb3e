using UnityEngine;

[System.Serializable]
public class AppCheck : MonoBehaviour {
	public GameObject cashText;
	/// <summary>
	/// Adds a fixed 500,000 cash bonus. Nothing here stops repeated calls from adding it again,
	/// even though Rewarded is set.
	/// </summary>
	public void Installed() {
	  PlayerPrefs.SetInt("Rewarded", 1);
      int celeb;
      celeb = PlayerPrefs.GetInt("Cash",10000);
      celeb = celeb + 500000;
      PlayerPrefs.SetInt("Cash", celeb);
      cashText.GetComponent<TextMesh>().text = celeb.ToString("n0");
	  PlayerPrefs.SetString("RoadTripInstalled", "yes");
	}

	public void NotInstalled() {
	  print("Nothing");
	}

	public void Main() {
	}
}
