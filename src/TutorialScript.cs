/*
 * A coroutine swaps this object's sprite to sp1 after two seconds, then to sp2 two seconds later,
 * and disables its BoxCollider at 6.5 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialScript : MonoBehaviour
{
	public Sprite sp1;
	public Sprite sp2;

	// Use this for initialization
	public virtual void Start () {}
	
	public virtual IEnumerator Tuts()
	{
		yield return new WaitForSeconds(2.0f);
		GetComponent<SpriteRenderer>().sprite = sp1;
		yield return new WaitForSeconds(2.0f);
		GetComponent<SpriteRenderer>().sprite = sp2;
		yield return new WaitForSeconds(2.5f);
		GetComponent<BoxCollider>().enabled = false;
	}
	
	public virtual void Main () {}
}
