/*
 * Runs a match's screens, time scale and saved results through PlayerPrefs. Start loads the teams,
 * the level and the home-or-away flag. From these it builds per-fixture keys of the form
 * ScoreOfLevel{level}At{h or a}OfTeam{team}. PauseGame, ResumeGame and Halftime swap which screen
 * objects are active. GameOver must run after ScoreLocal and ScoreVisit hold the final goals. It
 * calls Judge to settle cash, counters and league points. It then calls AssignOthers to give
 * random results to the other teams for the same fixture.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameMenuControls : MonoBehaviour {
    public GameObject guiscr;
    public GameObject pausescr;
    public GameObject controls;
    public GameObject gamescr;
    public GameObject halftimescr;
    public GameObject gameoverscr;
    public int localscore;
    public int visitscore;
    public string worl;
    public GameObject worlo;
    public string homeOrAway;
    public int level;
    public int levelScore;
    public int elevelScore;
    public int myScore;
    public int eScore;
    public string myTeam;
    public string visitTeam;
    public string[] teamNames;
    public int[] teamPoints;
    public bool adShow;
    public GameObject animateg;
    public bool multiplayer;
    public bool onceShowAd;
    public bool gamePlayed;
    public GameObject currentCash;
    public GameObject rewardCash;
    public GameObject finalCash;
    public AudioClip winSound;
    public int[] blank;
    public void Start() {
        if(PlayerPrefs.GetInt("Multiplayer",0) == 1) {
            print("multiplayer");
            multiplayer = true;
        }
        int ads = PlayerPrefs.GetInt("AdsDisable",0);
        if(ads == 1)
            adShow = false;
        else
            adShow = true;
        int gamesStarted = PlayerPrefs.GetInt("GameStarted",0);
        gamesStarted++;
        PlayerPrefs.SetInt("GameStarted",gamesStarted);
        // Matches run at 1.2x speed, and ResumeGame restores this same value rather than 1.
        Time.timeScale = 1.2f;
        myTeam = PlayerPrefs.GetString("Local");
        visitTeam = PlayerPrefs.GetString("Visit");
        homeOrAway = PlayerPrefs.GetString("HOA","h");
        level = PlayerPrefs.GetInt("Level");
        // A fixture key holds 0 if unplayed, 1 if simulated by AssignOthers, 5 after a tie and 10
        // after a win. Judge reads it so league points are granted at most once per fixture.
        levelScore = PlayerPrefs.GetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+myTeam);
        elevelScore = PlayerPrefs.GetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+visitTeam);
        myScore = PlayerPrefs.GetInt("Score"+myTeam);
        eScore = PlayerPrefs.GetInt("Score"+visitTeam);
        guiscr.active = true;
        pausescr.active = false;
        controls.active = true;
        gamescr.active = true;
        gameoverscr.active = false;
        halftimescr.active = false;
    }

/// <summary>
/// Hides animateg four seconds after a pause, halftime or result. WaitForSeconds counts scaled
/// time, so while timeScale is 0 it does not finish until time runs again.
/// </summary>
public IEnumerator DisableG() {
    yield return new WaitForSeconds(4);
    animateg.SetActive(false);
	}

  public void PauseGame() {
    guiscr.active = false;
    pausescr.active = true;
    controls.active = false;
    gamescr.active = false;
    gameoverscr.active = false;
    halftimescr.active = false;
    StartCoroutine(DisableG());
    // Freezes scaled time, so physics and scaled coroutines stop until ResumeGame.
    Time.timeScale = 0;
  }

  public void ResumeGame() {
    guiscr.active = true;
    controls.active = true;
    gamescr.active = true;
    gameoverscr.active = false;
    halftimescr.active = false;
    pausescr.active = false;
    Time.timeScale = 1.2f;
  }

  public void Halftime() {
    Time.timeScale = 0;
    if(adShow && !multiplayer)
      GameObject.Find("ADM").SendMessage("DF");
    StartCoroutine(DisableG());
    guiscr.active = false;
    pausescr.active = false;
    controls.active = false;
    gamescr.active = false;
    gameoverscr.active = false;
    halftimescr.active = true;
  }

  public void GameOver() {
    // These must already hold the final goals, because Judge compares them to pick win, loss or
    // tie.
    localscore = PlayerPrefs.GetInt("ScoreLocal");
    visitscore = PlayerPrefs.GetInt("ScoreVisit");
    Judge();
    guiscr.active = false;
    pausescr.active = false;
    controls.active = false;
    gamescr.active = false;
    gameoverscr.active = true;
    halftimescr.active = false;
    // Runs after Judge has written this match's fixture keys for both playing teams; AssignOthers
    // also skips those two teams by name.
    AssignOthers();
  }

public void Judge() {
        // gamePlayed makes the counters below run once per component instance, even if GameOver is
        // called again. The result branch that follows runs on every call.
        if(!gamePlayed) {
  StartCoroutine(DisableG());
                gamePlayed = true;
                if(adShow) {
                    GameObject.Find("ShowVideo").SendMessage("ShowAd");
                    int goals = PlayerPrefs.GetInt("TotalGoals",0);
                    goals = goals + localscore;
                    PlayerPrefs.SetInt("TotalGoals",goals);
                }
                int count = PlayerPrefs.GetInt("GamesPlayed",0);
                count++;
                PlayerPrefs.SetInt("GamesPlayed",count);
            }
        if(localscore > visitscore) {
            worl = "You Win!";
            AudioSource.PlayClipAtPoint(winSound, GameObject.Find("Main Camera").transform.position);
            int wins = PlayerPrefs.GetInt("Wins",0);
            wins++;
            PlayerPrefs.SetInt("Wins", wins);
            PlayerPrefs.SetInt("LevelComplete"+homeOrAway+level, 1);
            PlayerPrefs.SetInt("Win"+homeOrAway+"."+level,1);
            int cash = PlayerPrefs.GetInt("Cash",10000);
            currentCash.GetComponent<TextMesh>().text = cash.ToString("n0");
            // The reward scales with goals scored. A 3-1 win pays 30,000, so with the default
            // 10,000 balance the new cash is 40,000.
            int reward = 10000*localscore;
            rewardCash.GetComponent<TextMesh>().text = reward.ToString("n0");
            cash = cash+ reward;
            finalCash.GetComponent<TextMesh>().text = cash.ToString("n0");
            PlayerPrefs.SetInt("Cash", cash);
            // A value of 10 means this fixture was already won, so nothing is added. A value of 5
            // means an earlier tie, so +5 tops it up to 10. Any other value gives +10, and the key
            // is then set to 10.
            if(levelScore != 10) {
                if(levelScore != 5)
                    myScore = myScore + 10;
                else
                    myScore = myScore + 5;
                PlayerPrefs.SetInt("Score"+myTeam, myScore);
                PlayerPrefs.SetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+myTeam, 10);
            }
        }
        else if(localscore < visitscore) {
            worl = "You Lose!";
            int loss = PlayerPrefs.GetInt("Losses",0);
            loss++;
            PlayerPrefs.SetInt("Losses", loss);
            PlayerPrefs.SetInt("LevelComplete"+homeOrAway+level, 2);
            // The Win key is set to 1 after a loss as well as after a win; a tie leaves it
            // unchanged.
            PlayerPrefs.SetInt("Win"+homeOrAway+"."+level,1);
            int cash = PlayerPrefs.GetInt("Cash",10000);
            currentCash.GetComponent<TextMesh>().text = cash.ToString("n0");
            int reward = 1000;
            rewardCash.GetComponent<TextMesh>().text = reward.ToString("n0");
            cash = cash+ reward;
            finalCash.GetComponent<TextMesh>().text = cash.ToString("n0");
            PlayerPrefs.SetInt("Cash", cash);
            // A loss gives the visiting team the same points rule that a win gives the player's
            // team, read from and written to visitTeam's fixture key.
            if(elevelScore != 10) {
                if(elevelScore != 5)
                    eScore = eScore + 10;
                else
                    eScore = eScore + 5;
                PlayerPrefs.SetInt("Score"+visitTeam, eScore);
                PlayerPrefs.SetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+visitTeam, 10);
            }

        }
        else {
            worl = "Match Tie!";
            int ties = PlayerPrefs.GetInt("Ties",0);
            ties++;
            PlayerPrefs.SetInt("Ties", ties);
            PlayerPrefs.SetInt("LevelComplete"+homeOrAway+level, 3);
            int cash = PlayerPrefs.GetInt("Cash",10000);
            currentCash.GetComponent<TextMesh>().text = cash.ToString("n0");
            int reward = 500;
            rewardCash.GetComponent<TextMesh>().text = reward.ToString("n0");
            cash = cash+ reward;
            finalCash.GetComponent<TextMesh>().text = cash.ToString("n0");
            PlayerPrefs.SetInt("Cash", cash);
            // A tie gives each side 5 points once per fixture, and none where that side already
            // won it (10); the key is then set to 5 so a repeat tie adds nothing.
            if(levelScore < 5) {
                myScore = myScore + 5;
                PlayerPrefs.SetInt("Score"+myTeam, myScore);
                PlayerPrefs.SetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+myTeam, 5);
            }
            if(elevelScore < 5) {
                eScore = eScore + 5;
                PlayerPrefs.SetInt("Score"+visitTeam, eScore);
                PlayerPrefs.SetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+visitTeam, 5);
            }
        }
        worlo.GetComponent<TextMesh>().text = worl;
        if(multiplayer) {
            // The local score is sent as a uint parsed from its decimal text.
            GameObject.FindGameObjectWithTag("np").SendMessage("PostScore", uint.Parse(localscore.ToString()));
            GameObject.FindGameObjectWithTag("np").SendMessage("LaunchDashbord");
        }
    }

    /// <summary>
    /// Simulates this fixture for every listed team that has not played it yet. The loop runs to
    /// blank.Length, so teamNames and teamPoints must have at least that many entries.
    /// </summary>
    public void AssignOthers() {
        int rand = 0;
        int teamLevelScore = 0;
        int l = 0;
        for(int k=0; k<blank.Length; k++){
            teamLevelScore = PlayerPrefs.GetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+teamNames[k],0);
            if(teamLevelScore == 0) {
                teamPoints[k] = PlayerPrefs.GetInt("Score"+teamNames[k],0);
                // Both playing teams still get teamPoints loaded but are not changed or marked
                // here. The other teams are marked 1 so a later call skips them.
                if(teamNames[k] != myTeam && teamNames[k] != visitTeam) {
                    PlayerPrefs.SetInt("ScoreOfLevel"+level+"At"+homeOrAway+"OfTeam"+teamNames[k], 1);
                    // Random.Range with ints excludes the maximum, so rand is 0 to 9. Values 9 and
                    // 0 to 2 give +10 (40%), 6 to 8 give +5 (30%), and 3 to 5 give nothing (30%).
                    rand = Random.Range(0,10);
                        if(rand > 5) {
                            if(teamPoints[k] < 140) {
                                // l counts the teams that received points in this call. Once four
                                // have scored, the rest get nothing.
                                if(l <= 3) {
                                    if(rand > 8) {
                                        teamPoints[k] = teamPoints[k] + 10;
                                        l++;
                                    }
                                    //win
                                    else {
                                        teamPoints[k] = teamPoints[k] + 5;
                                        l++;
                                        //tie
                                    }
                                }
                                else {
                                    teamPoints[k] = teamPoints[k] + 0;
                                }
                            PlayerPrefs.SetInt("Score"+teamNames[k],teamPoints[k]);
                            // Points are clamped at 140 after saving. For example, 135 plus 10 is
                            // stored as 145, then overwritten with 140.
                            if(teamPoints[k] > 140 )
                                PlayerPrefs.SetInt("Score"+teamNames[k], 140) ;
                        }
                        else {
                            // A team already at 140 or more is saved as exactly 140.
                            PlayerPrefs.SetInt("Score"+teamNames[k], 140) ;
                        }
                        }
                        else {
                            if(teamPoints[k] < 140) {
                                if(l <= 3) {
                                    if(rand <= 2 ) {
                                        teamPoints[k] = teamPoints[k] + 10;
                                        l++;
                                    }
                                    else {
                                        teamPoints[k] = teamPoints[k] + 0;
                                    }
                                }
                                else {
                                    teamPoints[k] = teamPoints[k] + 0;
                                }
                            PlayerPrefs.SetInt("Score"+teamNames[k],teamPoints[k]);
                            if(teamPoints[k] > 140 )
                                PlayerPrefs.SetInt("Score"+teamNames[k], 140) ;
                        }
                        else {
                            PlayerPrefs.SetInt("Score"+teamNames[k], 140) ;
                        }
                        }
                }
            }
        }
    }

    public void Main() {
    }
}
