/*
 * Starts the InitR coroutine at Start; InitR waits one second, then finishes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ToInitRecording : MonoBehaviour {
    public virtual void Start() {
        StartCoroutine (InitR ());
    }

    public virtual IEnumerator InitR() {
        yield return new WaitForSeconds (1);
    }
}
