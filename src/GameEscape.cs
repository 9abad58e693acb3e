/*
 * Polls the Escape key every frame and, while it is held, loads the Main_Menu scene.
 */
using UnityEngine;

[System.Serializable]
public class GameEscape : MonoBehaviour {
    
    public virtual void Start () {
	}
	
    public virtual void Update () {
		if (Input.GetKey(KeyCode.Escape))
			Application.LoadLevel("Main_Menu");
	}

    public virtual void Main (){}
}
