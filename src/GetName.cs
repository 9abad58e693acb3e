/*
 * At Start, shows on this object's TextMesh the PlayerPrefs string stored under the key named by
 * localOrVisit.
 */
using System;
using UnityEngine;

[Serializable]
public class GetName : MonoBehaviour {
    public string localOrVisit;

    public virtual void Start() {
        var teamname = PlayerPrefs.GetString (localOrVisit);
        transform.GetComponent<TextMesh> ().text = teamname;
    }

    public virtual void Update() {
    }
}
