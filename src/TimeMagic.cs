/*
 * Logs the current local date and time once, at Start.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeMagic : MonoBehaviour {
    public virtual void Start() {
        print ("Day: " + DateTime.Now);
    }

    public virtual void Update() {
    }
}
