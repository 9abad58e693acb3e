/*
 * Runs a sliding main menu and an energy-drink refill timer whose state lives in PlayerPrefs.
 * Start reads the sound setting, cash, drink count and saved countdown, catches up on real time
 * that passed while the game was closed (TimeCalculate then EnergyResume), and puts the menu at
 * origin. Once Main is called, TimeTick runs every second; it counts down, adds a drink at zero,
 * and saves the countdown and a timestamp that the next Start reads. Each T method sets one moveTo
 * flag, and Update slides the transform toward the matching position until it arrives.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuControls : MonoBehaviour {
	


	public  Vector3 origin;
	public  Vector3 mainpos;
	public  Vector3 calendarpos;
	public  Vector3 squadpos;
	public  Vector3 settingspos;
	public  Vector3 rankingspos;
	
	public  Vector3 playspos;
	
	
	public  GameObject topBar;
	
	public  bool moveToMain;
	public  bool moveToCalendar;
	public  bool moveToSquad;
	public  bool moveToSettings;	
	public  bool moveToRankings;
	public  bool moveToPlay;
	
	/// <summary>
	/// Largest distance the menu may move per second; Update scales it by frame time.
	/// </summary>
	public  float speed;
	
	public  bool stick;
	
	public  int cash;
	
	public  int energydrinks;
	
	public string myteam;
	
	public GameObject cashText;
	public GameObject energyDrinksText;
	
	public GameObject teamText;
	public TextMesh c;
	public TextMesh e;
	public TextMesh t;
	
	public GameObject shield;
	
	/// <summary>
	/// Seconds left until the next drink is added; persisted under "SavedTime".
	/// </summary>
	public int totalSecondsToCount = 1800;
	public int minutes;
	public int seconds;
	public long closeTime;
	/// <summary>
	/// Length of one refill period in seconds; Start sets it to 1800 whatever the inspector holds.
	/// </summary>
	public int timeCopy;
	public int energyToAdd;
	
	/// <summary>
	/// When true, Start and TimeTick skip all countdown and drink-timer work.
	/// </summary>
	public bool forVAS;
	
	public GameObject energyDrinkAnimation;
	
	public virtual void Start () {
    Time.timeScale = 1;
		int sound = PlayerPrefs.GetInt ("Sound", 1);
		if (sound == 1) {
			GameObject.Find ("sound").GetComponent<TextMesh> ().text = "ON";
			AudioListener.volume = 1;
		} else {
			GameObject.Find ("sound").GetComponent<TextMesh> ().text = "OFF";
			AudioListener.volume = 0;
		}
		// These lookups must come before TimeCalculate, because EnergyResume writes to e.
		c = (TextMesh)cashText.GetComponent ("TextMesh");
		e = (TextMesh)energyDrinksText.GetComponent ("TextMesh");
		t = (TextMesh)teamText.GetComponent ("TextMesh");
		cash = PlayerPrefs.GetInt ("Cash", 10000);
		energydrinks = PlayerPrefs.GetInt ("ED", 5);
		totalSecondsToCount = PlayerPrefs.GetInt ("SavedTime", 1800);
		timeCopy = 1800;
		// On first run there is no saved timestamp to measure from, so the countdown starts fresh
		// and catch-up is skipped; later runs go through TimeCalculate.
		int firstTime = PlayerPrefs.GetInt ("FirstTime", 0);
		if (forVAS == false) {
			if (firstTime == 0) {
				totalSecondsToCount = 1800;
				PlayerPrefs.SetInt ("FirstTime", 1);
			} else {
				TimeCalculate ();
			}
			// Picks up the count EnergyResume saved, so the label below matches the caught-up
			// total.
			energydrinks = PlayerPrefs.GetInt ("ED", 5);
			
			if (energydrinks == 5) {
				GameObject.Find ("textEnergyTime").GetComponent<TextMesh> ().text = "Energy full";
			} else {
				// For example, 1700 seconds gives 1700 / 60 = 28 minutes and 1700 % 60 = 20
				// seconds.
				minutes = (totalSecondsToCount % 3600) / 60;
				seconds = (totalSecondsToCount % 3600) % 60;
				
				GameObject.Find ("textEnergyTime").GetComponent<TextMesh> ().text = "Refill in " + minutes + ":" + seconds;
			}
		}
		transform.position = origin;
		// The session counter is only read here. At exactly 2 the menu heads to rankings, and at
		// any multiple of 5, including 0, "ADM" is sent "DF".
		int menuSessions = PlayerPrefs.GetInt ("mainMenuSessions", 0);
		print ("Menu Session: " + menuSessions);
		if (menuSessions == 2)
			TRankings ();
		if (menuSessions % 5 == 0)
			GameObject.Find ("ADM").SendMessage ("DF");
	}
	
	/// <summary>
	/// Applies the time since the last saved tick. A drink is added when the seconds that were left
	/// run out, then one every timeCopy seconds. For example, with 100 left and 200 elapsed, 1 is
	/// added and the countdown becomes 1800-100 = 1700.
	/// </summary>
	public virtual void TimeCalculate () {
		int remainder = 0;
		System.DateTime currentDate = System.DateTime.Now;
		// TimeTick stores DateTime.ToBinary as a string under this key, and FromBinary turns it
		// back into a date.
		long lastTimeStamp = System.Convert.ToInt64 (PlayerPrefs.GetString ("TimeStampNow", "00"));
		System.DateTime lastDateTiming = System.DateTime.FromBinary (lastTimeStamp);

		System.TimeSpan difference = currentDate.Subtract (lastDateTiming);
		// If less time passed than was left, this is 0. For example, with 100 left and 30 elapsed,
		// 1730 / 1800 = 0 and the countdown drops to 70. A long absence can give more than one
		// drink here; EnergyResume caps the total at 5.
		energyToAdd = (int)(((long)difference.TotalSeconds + timeCopy - totalSecondsToCount) / timeCopy);
		remainder = (int)difference.TotalSeconds % 1800;
		totalSecondsToCount = (int)(totalSecondsToCount - (long)difference.TotalSeconds + (long)energyToAdd * timeCopy);
		EnergyResume ();
	}
	
	public virtual void TimeTick () {
		if (forVAS == false) {
			if (energydrinks != 5) {
				// The countdown only runs while drinks are below 5.
				totalSecondsToCount--;
				minutes = (totalSecondsToCount % 3600) / 60;
				seconds = (totalSecondsToCount % 3600) % 60;
				
				// Pads each part to two digits, so 5 minutes 7 seconds shows as "05:07".
				if (minutes < 10 && seconds < 10)
					GameObject.Find ("textEnergyTime").GetComponent<TextMesh> ().text = "Refill in 0" + minutes + ":0" + seconds;
				else if (minutes < 10)
					GameObject.Find ("textEnergyTime").GetComponent<TextMesh> ().text = "Refill in 0" + minutes + ":" + seconds;
				else if (seconds < 10)
					GameObject.Find ("textEnergyTime").GetComponent<TextMesh> ().text = "Refill in " + minutes + ":0" + seconds;
				else
					GameObject.Find ("textEnergyTime").GetComponent<TextMesh> ().text = "Refill in " + minutes + ":" + seconds;
				
				// At zero the countdown restarts a full period and one drink is added.
				if (totalSecondsToCount == 0) {
					totalSecondsToCount = timeCopy;
					EnergyRefill ();
				}
				
				PlayerPrefs.SetInt ("SavedTime", totalSecondsToCount);
			} else {
				GameObject.Find ("textEnergyTime").GetComponent<TextMesh> ().text = "Energy full";
			}
			// The timestamp is saved every tick, even when full, so TimeCalculate measures only
			// the time since the last tick.
			PlayerPrefs.SetString ("TimeStampNow", System.DateTime.Now.ToBinary ().ToString ());
		}
	}
	
	public virtual void UpdateName () {
		myteam = PlayerPrefs.GetString ("Local");
	}
	
	
	public virtual void EnergyResume () {
		// Adds nothing when already at 5 or more, and clamps to 5 after adding.
		if (energydrinks < 5) {
			energydrinks = energydrinks + energyToAdd;
			if (energydrinks > 5) energydrinks = 5;
		}
		e.text = energydrinks.ToString () + "/5";
		PlayerPrefs.SetInt ("ED", energydrinks);
	}
	
	public virtual void EnergyFulled () {
		energydrinks = 5;
		e.text = energydrinks.ToString () + "/5";
		PlayerPrefs.SetInt ("ED", energydrinks);
	}
	
	
	
	
	public virtual void EnergyRefill () {
		
		// Adds one drink unless at 5; the label and saved value are refreshed either way.
		if (energydrinks < 5)
			energydrinks = energydrinks + 1;
		e.text = energydrinks.ToString () + "/5";
		PlayerPrefs.SetInt ("ED", energydrinks);
	}
	
	public virtual void EnergyDrain () {
		
		// Never goes below 0, but the animation plays even when nothing was taken.
		if (energydrinks > 0)
			energydrinks = energydrinks - 1;
		e.text = energydrinks.ToString () + "/5";
		energyDrinkAnimation.GetComponent<Animation>().Play();
		PlayerPrefs.SetInt ("ED", energydrinks);
	}
	
	public virtual void Update () {
		// While p is held, cash goes up by one each frame, starting from the saved value rather
		// than the field.
		if (Input.GetKey ("p")) {
			cash = PlayerPrefs.GetInt ("Cash", 10000);
			cash = cash + 1;
			PlayerPrefs.SetInt ("Cash", cash);
			c.text = cash.ToString ("n0");
		}
		//moveUI to....
		float p = speed * Time.deltaTime;
        // Because this is an else-if chain, only the first set flag moves the menu. MoveTowards
        // lands exactly on the target, so the equality test clears the flag on arrival.
        if (moveToMain) {
            transform.position = Vector3.MoveTowards(transform.position, mainpos, p);    //Vector3.MoveTowards : current_position, destination, timeStep
            if (transform.position == mainpos)
                moveToMain = false;
        } 
		else if (moveToCalendar) {
            transform.position = Vector3.MoveTowards(transform.position, calendarpos, p);
            if (transform.position == calendarpos)
                moveToCalendar = false;
        } 
		else if (moveToSquad) {
            transform.position = Vector3.MoveTowards(transform.position, squadpos, p);
            if (transform.position == squadpos)
                moveToSquad = false;
        } 
		else if (moveToSettings) {
            transform.position = Vector3.MoveTowards(transform.position, settingspos, p);
            if (transform.position == settingspos)
                moveToSettings = false;
        }
		else if (moveToRankings) {
            transform.position = Vector3.MoveTowards(transform.position, rankingspos, p);
            if (transform.position == rankingspos)
                moveToRankings = false;
        }
		else if (moveToPlay) {
            transform.position = Vector3.MoveTowards(transform.position, playspos, p);
            if (transform.position == playspos)
                moveToPlay = false;
        }
	}
	
	/// <summary>
	/// Coroutine that waits one second, then loads the "Football_Match" scene asynchronously.
	/// </summary>
	public virtual IEnumerator LoadGame () {
    yield return new WaitForSeconds (1);
    AsyncOperation async = Application.LoadLevelAsync ("Football_Match");
    yield return async;
  }
	
	/// <summary>
	/// Like TBack, but also replays the top bar animation and reloads cash, drinks, team name and
	/// the shield sprite "Textures/Shield_&lt;team&gt;" from PlayerPrefs.
	/// </summary>
	public virtual void TMain () {
		moveToMain = true;
        moveToCalendar = false;
        moveToSquad = false;
		moveToSettings = false;
		moveToRankings = false;
		moveToPlay = false;
		topBar.GetComponent<Animation>().Play();
		cash = PlayerPrefs.GetInt ("Cash", 10000);
		energydrinks = PlayerPrefs.GetInt ("ED", 5);
		c = (TextMesh)cashText.GetComponent ("TextMesh");
		e = (TextMesh)energyDrinksText.GetComponent ("TextMesh");
		t = (TextMesh)teamText.GetComponent ("TextMesh");
		c.text = cash.ToString ("n0");
		e.text = energydrinks.ToString () + "/5";
		myteam = PlayerPrefs.GetString ("Local");
		t.text = myteam;
		Sprite shieldSprite = (Sprite)Resources.Load ("Textures/" + "Shield_" + myteam, typeof(Sprite));
		shield.GetComponent<SpriteRenderer> ().sprite = shieldSprite;
	}
	
	public virtual void TBack () {
		moveToMain = true;
        moveToCalendar = false;
        moveToSquad = false;
		moveToSettings = false;
		moveToRankings = false;
		moveToPlay = false;
	}
	
	public virtual void TCalendar () {
		moveToMain = false;
        moveToCalendar = true;
        moveToSquad = false;
		moveToSettings = false;
		moveToRankings = false;
		moveToPlay = false;
	}
	
	public virtual void TSquad () {
		moveToMain = false;
        moveToCalendar = false;
        moveToSquad = true;
		moveToSettings = false;
		moveToRankings = false;
		moveToPlay = false;
	}
	
	public virtual void TSettings () {
		moveToMain = false;
        moveToCalendar = false;
        moveToSquad = false;
		moveToSettings = true;
		moveToRankings = false;
		moveToPlay = false;
	}
	
	public virtual void TRankings () {
		moveToMain = false;
        moveToCalendar = false;
        moveToSquad = false;
		moveToSettings = false;
		moveToRankings = true;
		moveToPlay = false;
	}
	
	public virtual void TPlay () {
		moveToMain = false;
        moveToCalendar = false;
        moveToSquad = false;
		moveToSettings = false;
		moveToRankings = false;
		moveToPlay = true;
	}
	
	public virtual void Main () {
		// Calls TimeTick once a second, starting one second after this call.
		InvokeRepeating ("TimeTick", 1.0f, 1.0f);
	}	
}
