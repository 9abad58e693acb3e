using System;
using System.Collections;
using UnityEngine;
using WelroRo;

[Serializable]
public class LevelLoad : MonoBehaviour {
    public GameObject waitIndicator;
    public AsyncOperation async;
    public int progress;
    public string gameID;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine. It starts the ad SDK, waits one second,
    /// then starts loading Main_Menu asynchronously.
    /// </summary>
    public virtual IEnumerator Start() {
        Torlara.Instance.Init (gameID);
        yield return new WaitForSeconds (1);
        async = Application.LoadLevelAsync ("Main_Menu");
        yield return async;
    }

    public virtual void Update() {
    }
}
