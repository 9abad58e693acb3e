/*
 * Drives the menu buttons: each instance's tagb string picks what its release does. Pressing sets
 * hoverSize, and releasing plays clickSound, restores initialSize, then runs every branch whose
 * tagb matches. Most branches either send a named message to a scene object found by name or tag
 * (CommonBG, ADM, tutorialAn, squadScreen) or read and write shared PlayerPrefs keys such as
 * Difficulty, Language, Sound, Reset and ED. Start fills the difficulty and language labels from
 * the saved indices, so those arrays must cover every stored index.
 */
using System;
using WelroRo;

using UnityEngine;

[System.Serializable]
public class SelectionButtons : MonoBehaviour {

	public Vector3 initialSize;
	public Vector3 hoverSize;

	/// <summary>
	/// Compared by exact string; a value that matches no branch leaves the button doing nothing
	/// beyond the click sound and the rescale.
	/// </summary>
	public string tagb;
	public int s;

	public int d;
	public String[] difficulty;

	public int l;
	public String[] languages;

	public String hora;

	public int playint;

	/// <summary>
	/// Indexed by the language index, so it needs at least languages.Length entries; speed and
	/// stamina are indexed by difficulty 0 to 2 and need three.
	/// </summary>
	public float[] timeFactor;
	public float[] speed;
	public float[] stamina;
	public AudioClip clickSound;
	public GameObject loadAnim;
	public GameObject a;
	public GameObject b;
	public GameObject c;
	public GameObject c1;
	public GameObject c2;
	public GameObject drainEnergy;

    public virtual void Start () {
		gameObject.transform.localScale = initialSize;

		// Only the difficulty and language arrow buttons refresh their labels, so the shown text
		// matches the saved index when the scene loads.
		if(tagb == "dh" || tagb =="dl"){
			d = PlayerPrefs.GetInt("Difficulty", 0);
			GameObject.Find("difficulty").GetComponent<TextMesh>().text = difficulty[d];
		}

		if(tagb == "ln" || tagb == "lp"){
			l = PlayerPrefs.GetInt("Language",0);
			GameObject.Find("language").GetComponent<TextMesh>().text = languages[l];
		}
	}

    public virtual void OnMouseDown (){
		gameObject.transform.localScale = hoverSize;
	}
    public virtual void OnMouseUp (){
		AudioSource.PlayClipAtPoint(clickSound, gameObject.transform.position);
		gameObject.transform.localScale = initialSize;

		if(tagb == "confirm"){
			GameObject.Find("selection").GetComponent<Animation>().Play();
			GameObject.Find("areyousure").GetComponent<Animation>().Play();
			gameObject.GetComponent<Animation>().Play();
		}

		// Clears Reset and reloads the current scene, so every object in it runs Start again.
		if(tagb == "no"){
			PlayerPrefs.SetInt("Reset",0);
			Application.LoadLevel(Application.loadedLevelName);
		}

		// Switches the background, tells each object tagged mt and ot to relabel its team, sets
		// Reset to 1 and starts the tutorial.
		if(tagb == "yes"){
			GameObject.Find("CommonBG").SendMessage("TMain");

			print("Send");
			GameObject[] myTeamLabels = GameObject.FindGameObjectsWithTag("mt");

			for(int j = 0; j < myTeamLabels.Length; j++)
				myTeamLabels[j].SendMessage("MyTeam");

			GameObject[] opponentTeamLabels = GameObject.FindGameObjectsWithTag("ot");

			for(int j = 0; j < opponentTeamLabels.Length; j++)
				opponentTeamLabels[j].SendMessage("OpponentTeam");
			
			PlayerPrefs.SetInt("Reset",1);

			GameObject.Find("tutorialAn").GetComponent<Animation>().Play();
			GameObject.Find("tutorialAn").SendMessage("Tuts");
		}

		if(tagb == "main")
			GameObject.Find("CommonBG").SendMessage ("TCalendar");

		if(tagb == "reset"){
			PlayerPrefs.SetInt("Reset",0);
			Application.LoadLevel(Application.loadedLevelName);
		}

		if (tagb == "start")
			GameObject.Find("CommonBG").SendMessage("TCalendar");

		if (tagb == "settings")
			GameObject.Find("CommonBG").SendMessage("TSettings");

		if(tagb == "back")
			GameObject.Find("CommonBG").SendMessage("TBack");

		if(tagb == "calendar")
			GameObject.Find("CommonBG").SendMessage("TCalendar");

		if(tagb == "standings"){
			// Counts each press in the ShopClick key before showing rankings.
			int clicks = PlayerPrefs.GetInt("ShopClick",0);
			clicks++;
			PlayerPrefs.SetInt("ShopClick",clicks);
			GameObject.Find("CommonBG").SendMessage("TRankings");
		}

		if(tagb == "play")
			GameObject.Find("CommonBG").SendMessage("TPlay");
		if (tagb == "ads")
			GameObject.Find("ADM").SendMessage("DF");
		// Starts a single-player match: clears Multiplayer, asks CommonBG to drain energy and load
		// the game, shows an ad only while AdsDisable is 0, then swaps the menu objects and this
		// button for loadAnim.
		if(tagb == "play1"){
			PlayerPrefs.SetInt("Multiplayer",0);
			GameObject.Find("energydrink_animation").GetComponent<Animation>().Play();
			GameObject.Find("CommonBG").SendMessage("EnergyDrain");
			GameObject.Find("CommonBG").SendMessage("LoadGame");

			int adsDisable = PlayerPrefs.GetInt("AdsDisable",0);

			if (adsDisable == 0)
				GameObject.Find("ADM").SendMessage("DF");

			loadAnim.SetActive(true);
			a.SetActive(false);
			b.SetActive(false);
			c.SetActive(false);
			c1.SetActive(false);
			c2.SetActive(false);
			gameObject.SetActive(false);
		}

		if(tagb == "multi"){
			PlayerPrefs.SetInt("Multiplayer",1);
			GameObject.FindGameObjectWithTag("np").SendMessage("LaunchDashbord");
		}

		if(tagb == "squad1")
			GameObject.Find("CommonBG").SendMessage("TSquad");

		if(tagb == "squad"){
			// ED defaults to 5 when unset; at 0, the drainEnergy panel is shown instead of the
			// squad screen.
			int ed = PlayerPrefs.GetInt("ED",5);
			if(ed == 0)
				drainEnergy.SetActive(true);
			else{
				// For example, playint 4 copies the opponent saved under Ot4 into Visit, and
				// stores hora as HOA and 4 as Level before squadScreen is asked to SetTeam.
				PlayerPrefs.SetString("Visit",PlayerPrefs.GetString("Ot" + playint));
				PlayerPrefs.SetString("HOA",hora);
				PlayerPrefs.SetInt("Level",playint);

				GameObject.Find("CommonBG").SendMessage("TSquad");
				GameObject.Find("squadScreen").SendMessage("SetTeam");
			}
		}

		if(tagb == "sound"){
			// Sound defaults to 1, meaning on; the toggle flips it, sets the global listener
			// volume to 0 or 1 and saves the new state.
			s = PlayerPrefs.GetInt("Sound",1);
			if (s == 1){ 
				s = 0;
				GameObject.Find("sound").GetComponent<TextMesh>().text = "OFF";
				AudioListener.volume = 0.0F;
				PlayerPrefs.SetInt("Sound",s);
			}
			else{
				s = 1;
				GameObject.Find("sound").GetComponent<TextMesh>().text = "ON";
				AudioListener.volume = 1.0F;
				PlayerPrefs.SetInt("Sound",s);				
			}
		}

		if (tagb == "dh"){
			d = PlayerPrefs.GetInt("Difficulty",0);
			// Wraps over three difficulties: 2 steps up to 3 and resets to 0, while dl steps 0
			// down to -1 and wraps to 2. The new index also selects the saved Speed and Stamina.
			d++;
			
			if (d == 3)
				d = 0;

			PlayerPrefs.SetInt("Difficulty", d);
			PlayerPrefs.SetFloat("Speed",speed[d]);
			PlayerPrefs.SetFloat("Stamina",stamina[d]);

			print(d);
			GameObject.Find("difficulty").GetComponent<TextMesh>().text = difficulty[d];
		}

		if (tagb == "dl"){
			d = PlayerPrefs.GetInt("Difficulty",0);
			d--;
			if(d == -1)
				d = 2;

			PlayerPrefs.SetInt("Difficulty", d);
			PlayerPrefs.SetFloat("Speed",speed[d]);
			PlayerPrefs.SetFloat("Stamina",stamina[d]);

			GameObject.Find("difficulty").GetComponent<TextMesh>().text = difficulty[d];
		}

		if(tagb == "ln"){
			l = PlayerPrefs.GetInt("Language",0);
			// Cycles through languages.Length entries; with 3 languages, index 2 steps to 0, and
			// lp steps 0 to 2. The same index picks the saved TimeFactor.
			l++;
			if(l == languages.Length)
				l = 0;
			
			PlayerPrefs.SetFloat("TimeFactor",timeFactor[l]);
			PlayerPrefs.SetInt("Language",l);
			

			print(l);
			GameObject.Find("language").GetComponent<TextMesh>().text = languages[l];
		}

		if (tagb == "lp"){
			l = PlayerPrefs.GetInt("Language",0);
			l--;
			if (l == -1)
				l = languages.Length-1;
			
			PlayerPrefs.SetFloat("TimeFactor",timeFactor[l]);
			PlayerPrefs.SetInt("Language",l);

			print(l);
			GameObject.Find("language").GetComponent<TextMesh>().text = languages[l];
		}

		if (tagb == "exit"){
			print("Exitted Game");
			Torlara.QuitGame();
		}
	}
    public virtual void Main (){}
}
