using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LevelLoad : MonoBehaviour {
    public GameObject waitIndicator;
    public AsyncOperation async;
    public int progress;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine. It waits one second, then starts loading
    /// Main_Menu asynchronously.
    /// </summary>
    public virtual IEnumerator Start() {
        yield return new WaitForSeconds (1);
        async = Application.LoadLevelAsync ("Main_Menu");
        yield return async;
    }

    public virtual void Update() {
    }
}
