/*
 * A MonoBehaviour with empty Start, Update and Main methods.
 */
using UnityEngine;

[System.Serializable]
public class AnIFL : MonoBehaviour {
	public void Start() {
	}

	public void Update() {
	}

  public void Main() {
  }
}
