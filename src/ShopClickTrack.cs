/*
 * Handles shop and settings buttons, each choosing its behaviour by the tagb string, and keeps
 * their labels in step with PlayerPrefs. Start captures the current scale and prepares the replay
 * toggle, refill button, golden ball lock and ball labels. OnMouseUp restores the scale and runs
 * the matching branch; the golden ball goes through BuyOrSelectCheck, which either shows the
 * purchase confirmScreen or selects the ball, and the Spend coroutine buys it with Cash. Several
 * panels are shown or hidden by moving them vertically to y 0 or y -42.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ShopClickTrack : MonoBehaviour {

	public Vector3 initialSize;
	public Vector3 hoverSize;

	public string tagb;
	public GameObject textStatus;
	public GameObject textStatusOther;
	public GameObject lockg;
	public GameObject confirmScreen;
	public GameObject displayMessage;
	public GameObject displaySelect;
	public GameObject rewardUser;
	public GameObject watchReplayStatus;

	public int wrs;

    public virtual void Start () {

		// Overwrites any inspector value with the current scale, so the button always returns to
		// its scene size.
		initialSize =  gameObject.transform.localScale;
		if (tagb == "replay"){
			wrs = PlayerPrefs.GetInt("WatchStatus",0);
			if (wrs == 1){
				watchReplayStatus.GetComponent<TextMesh>().text = "ENABLED";
				// Writing back the value just read also stores the default 0 when the key was
				// never set.
				PlayerPrefs.SetInt("WatchStatus",1);
			}
			else{
				watchReplayStatus.GetComponent<TextMesh>().text = "DISABLED";
				PlayerPrefs.SetInt("WatchStatus",0);
			}
		}
		// Shrinks by 0.1 on each axis while pressed; for example, scale (1,1,1) becomes
		// (0.9,0.9,0.9).
		hoverSize = gameObject.transform.localScale - new Vector3 (0.1F,0.1F,0.1F);

		if (tagb == "refill"){
			// ED defaults to 5, so the refill button stays visible only while ED is below 5.
			int ed = PlayerPrefs.GetInt("ED",5);
			if (ed < 5)
				gameObject.SetActive(true);
			else
				gameObject.SetActive(false);
		}

		if(tagb == "goldball"){

			// Three or more games played hides lockg; GoldBall 0 then shows the buy message, and
			// any other value shows the select option.
			int gp = PlayerPrefs.GetInt("GamesPlayed",0);
			if(gp >= 3)
				lockg.active = false;
			else
				lockg.active = true;

			int goldenBallStatus = PlayerPrefs.GetInt("GoldBall",0);
			if (goldenBallStatus == 0){
				displayMessage.active = true;
				displaySelect.active = false;
			}
			else{
				displayMessage.active = false;
				displaySelect.active = true;
			}
		}
		if (tagb == "classicball"){
			// Ball 0 marks the classic ball as selected, and any other value marks the other ball.
			int ballStatus = PlayerPrefs.GetInt("Ball",0);

			if (ballStatus == 0){
				textStatus.GetComponent<TextMesh>().text = "SELECTED";
				textStatusOther.GetComponent<TextMesh>().text = "SELECT";
			}
			else{
				textStatus.GetComponent<TextMesh>().text = "SELECT";
				textStatusOther.GetComponent<TextMesh>().text = "SELECTED";
			}
		}
	}

    public virtual void OnMouseUp (){
		gameObject.transform.localScale = initialSize;

		if(tagb == "wait")
			confirmScreen.SetActive(false);

		if (tagb == "replay"){
			// Flips WatchStatus between 1 and 0 and shows ENABLED or DISABLED to match.
			wrs = PlayerPrefs.GetInt("WatchStatus",1);
			print("WRS: " + wrs);
			if(wrs == 1){
				watchReplayStatus.GetComponent<TextMesh>().text = "DISABLED";
				PlayerPrefs.SetInt("WatchStatus",0);
			}
			else{
				watchReplayStatus.GetComponent<TextMesh>().text = "ENABLED";
				PlayerPrefs.SetInt("WatchStatus",1);
			}
		}

		if (tagb == "classicball"){
			PlayerPrefs.SetInt("Ball",0);
			textStatus.GetComponent<TextMesh>().text = "SELECTED";
			textStatusOther.GetComponent<TextMesh>().text = "SELECT";
		}

		if(tagb =="goldball")
			BuyOrSelectCheck();

		// Both sure branches run on one release: lockg moves to y -42, then all PlayerPrefs are
		// deleted and LoadScene loads.
		if(tagb == "sure"){
			int hiddenY = -42;
			Vector3 lockPosition = lockg.transform.position;
			lockPosition.y = hiddenY;
			lockg.transform.position = lockPosition;
		}

		if (tagb == "refill")
			rewardUser.SendMessage("ShowRewardedAd");

		if(tagb == "roadtrip")
			GameObject.Find("AppChecker").SendMessage("IsInstalledCheck");

		if(tagb == "video")
			rewardUser.SendMessage("ShowRewardedAd");

		if(tagb == "cancel"){
			int hiddenY = -42;
			Vector3 lockPosition = lockg.transform.position;
			lockPosition.y = hiddenY;
			lockg.transform.position = lockPosition;
		}

		if(tagb == "spend")
			StartCoroutine(Spend());

		if(tagb == "resetGame"){
			// Moving confirmScreen to y 0 shows it; y -42 is the hidden position used for lockg.
			int shownY = 0;
			Vector3 screenPosition = confirmScreen.transform.position;
			screenPosition.y = shownY;
			confirmScreen.transform.position = screenPosition;
		}

		if(tagb == "resetGame2"){
			confirmScreen.SetActive(true);
			rewardUser.SetActive(false);
		}

		if(tagb == "sure"){
			PlayerPrefs.DeleteAll();
			Application.LoadLevel("LoadScene");
		}

		if(tagb == "watch"){
			WatchVideo();

			int hiddenY = -42;
			Vector3 lockPosition = lockg.transform.position;
			lockPosition.y = hiddenY;
			lockg.transform.position = lockPosition;
		}
	}

	public virtual void Ds (){
		print("Ds shown");
		gameObject.SetActive(false);
	}

    public virtual void OnMouseDown (){
		gameObject.transform.localScale = hoverSize;
	}

    /// <summary>
    /// Costs 1000000 Cash, which reads as 0 when unset; the purchase also selects the gold ball.
    /// With less cash, textStatusOther is shown for five seconds.
    /// </summary>
    public virtual IEnumerator Spend (){
		int cash = PlayerPrefs.GetInt("Cash");
		if (cash >= 1000000){
			cash -= 1000000;
			PlayerPrefs.SetInt("Cash",cash);
			PlayerPrefs.SetInt("GoldBall",1);
			PlayerPrefs.SetInt("Ball",1);
			GoldBought();
		}
		else {
			textStatusOther.active = true;
			yield return new WaitForSeconds(5.0F);
			textStatusOther.active = false;
		}
			
	}

	public virtual void WatchVideo (){
		rewardUser.SendMessage("ShowRewardedAd");
	}

	/// <summary>
	/// Under three games played it only relocks. Once unlocked, an unowned golden ball opens
	/// confirmScreen at y 0, while an owned one is selected by setting Ball to 1.
	/// </summary>
	public virtual void BuyOrSelectCheck (){
		print("Write logic");
		int gp = PlayerPrefs.GetInt("GamesPlayed",0);

		if(gp >= 3){
			lockg.active = false;
			int goldenBallStatus = PlayerPrefs.GetInt("GoldBall",0);
			if (goldenBallStatus == 0){
				int shownY = 0;
				Vector3 screenPosition = confirmScreen.transform.position;
				screenPosition.y = shownY;
				confirmScreen.transform.position = screenPosition;
			}
			else{
				PlayerPrefs.SetInt("Ball",1);
				GoldBought();
			}
		}
		else
			lockg.active = true;
	}

	/// <summary>
	/// Sets the same two label texts as the classicball branch.
	/// </summary>
	public virtual void GoldBought (){
		textStatus.GetComponent<TextMesh>().text = "SELECTED";
		textStatusOther.GetComponent<TextMesh>().text = "SELECT";
	}
    public virtual void Main (){}
}
