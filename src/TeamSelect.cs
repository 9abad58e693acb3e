/*
 * On Start, plays the selection animation unless the saved "Reset" flag is non-zero, in which case
 * it sends TMain to "CommonBG". Holding r wipes all saved data.
 */
using UnityEngine;

[System.Serializable]
public class TeamSelect : MonoBehaviour {

	public int reset;
	public GameObject selectionTransform;
	public GameObject sLeft;
	public GameObject sRight;
	
	public float speed;
	
	public virtual void Start () {
		reset = PlayerPrefs.GetInt ("Reset", 0);
		if (reset == 0)
			selectionTransform.GetComponent<Animation>().Play();
		else
			GameObject.Find ("CommonBG").SendMessage ("TMain");
	}
	
	public virtual void Update () {
		if (Input.GetKey ("r")) {
			PlayerPrefs.SetInt ("Reset", 0);
			// DeleteAll also removes the Reset key just set, so it reads back as the default 0.
			PlayerPrefs.DeleteAll ();
		}
	}

	public virtual void Main () {
	}	
}
