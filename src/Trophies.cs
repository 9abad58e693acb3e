/*
 * Counts the local team's won fixtures across seven levels and shows a home and an away trophy for
 * each. A fixture counts as won when its key holds 10, the value Judge writes after a win. When
 * all fourteen are earned, it activates gameComplete the first time only.
 */
using UnityEngine;

[System.Serializable]
public class Trophies : MonoBehaviour {
	public GameObject[] atrophies;
	public GameObject[] htrophies;
	public int[] sa;
	public int[] sh;
	public int totalTrophies;
	public GameObject gameComplete;
	public string myTeam;

  public void Start() {
    // Falls back to Mumbai when no local team is saved, so the keys below use that name.
    myTeam = PlayerPrefs.GetString("Local","Mumbai");
    // The a and h in these keys are the homeOrAway values that GameMenuControls uses when it
    // builds the same keys.
    sa[0] = PlayerPrefs.GetInt("ScoreOfLevel1AtaOfTeam"+myTeam,0);
      sa[1] = PlayerPrefs.GetInt("ScoreOfLevel2AtaOfTeam"+myTeam,0);
      sa[2] = PlayerPrefs.GetInt("ScoreOfLevel3AtaOfTeam"+myTeam,0);
      sa[3] = PlayerPrefs.GetInt("ScoreOfLevel4AtaOfTeam"+myTeam,0);
      sa[4] = PlayerPrefs.GetInt("ScoreOfLevel5AtaOfTeam"+myTeam,0);
      sa[5] = PlayerPrefs.GetInt("ScoreOfLevel6AtaOfTeam"+myTeam,0);
      sa[6] = PlayerPrefs.GetInt("ScoreOfLevel7AtaOfTeam"+myTeam,0);

      sh[0] = PlayerPrefs.GetInt("ScoreOfLevel1AthOfTeam"+myTeam,0);
      sh[1] = PlayerPrefs.GetInt("ScoreOfLevel2AthOfTeam"+myTeam,0);
      sh[2] = PlayerPrefs.GetInt("ScoreOfLevel3AthOfTeam"+myTeam,0);
      sh[3] = PlayerPrefs.GetInt("ScoreOfLevel4AthOfTeam"+myTeam,0);
      sh[4] = PlayerPrefs.GetInt("ScoreOfLevel5AthOfTeam"+myTeam,0);
      sh[5] = PlayerPrefs.GetInt("ScoreOfLevel6AthOfTeam"+myTeam,0);
      sh[6] = PlayerPrefs.GetInt("ScoreOfLevel7AthOfTeam"+myTeam,0);
      // sa, sh, atrophies and htrophies each need at least seven elements.
      for(int i=0; i<7; i++){
    if(sa[i] == 10) {
      atrophies[i].active = true;
      totalTrophies++;
    }
    else
    atrophies[i].active = false;
    if(sh[i] == 10) {
      htrophies[i].active = true;
      totalTrophies++;
    }
    else
    htrophies[i].active = false;
  }
  print("Total Trophies: "+totalTrophies);
  if(totalTrophies == 14) {
      int trophyShown = PlayerPrefs.GetInt("TrophyShown",0);
      // TrophyShown persists in PlayerPrefs, so gameComplete appears only once, even on later
      // visits with all trophies.
      if(trophyShown == 0) {
          PlayerPrefs.SetInt("TrophyShown", 1);
          gameComplete.SetActive(true);
      }
  }
  }

  public void Update() {
  	}

  public void Main() {
  }
}
