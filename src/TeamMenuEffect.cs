using UnityEngine;

[System.Serializable]
public class TeamMenuEffect : MonoBehaviour {
	
	public virtual void Start () {
	
	}
	
	/// <summary>
	/// Moves the object 0.1 units right every frame, not scaled by frame time, and wraps it to x =
	/// -12 once it passes 13.
	/// </summary>
	public virtual void Update () {
		Vector3 pos = transform.position;
		pos.x = transform.position.x + 0.1f;
		transform.position = pos;
		if (transform.position.x > 13) {
		pos = transform.position;
		pos.x = -12;
		transform.position = pos;
		}
	}
	
	
	public virtual void Main () {
	}	
}
