/*
 * Handles one on-screen button. It grows or shrinks to hoverSize while pressed and returns to
 * initialSize on release. On release it acts on the inspector string tagb. Pause and resume go to
 * the object named menu. Replay and recording messages go to RecordingGamePlay. Restart and menu
 * load a scene.
 */
using System.Collections;
using UnityEngine;
using WelroRo;

[System.Serializable]
public class GameButtons : MonoBehaviour {
    public string tagb;
    public Vector3 initialSize;
    public Vector3 hoverSize;
    public GameObject lo;
    public void Start() {
        transform.localScale = initialSize;
    }

    public void OnMouseDown() {
        transform.localScale = hoverSize;
    }

    public IEnumerator OnMouseUp() {
        transform.localScale = initialSize;
        // tagb holds a single value, so at most one of these branches runs per release.
        if(tagb == "pause" )
      GameObject.Find("menu").SendMessage("PauseGame");
        if(tagb == "resume" ) {
            GameObject.Find("menu").SendMessage("ResumeGame");
        }
        if(tagb == "shareReplay" )
            GameObject.Find("RecordingGamePlay").SendMessage("ItsNotBraggingIfItsTrue");
        if(tagb == "watchReplay" )
            GameObject.Find("RecordingGamePlay").SendMessage("PlayLastGame");
        if(tagb == "restart") {
            // PauseGame and Halftime in GameMenuControls set timeScale to 0, so it is reset to 1
            // before the scene is left.
            Time.timeScale = 1;
            // Clears the Multiplayer flag that GameMenuControls.Start reads, so the reloaded match
            // starts single-player.
            PlayerPrefs.SetInt("Multiplayer", 0);
            lo.active = true;
            GameObject.Find("RecordingGamePlay").SendMessage("EndGameRecord");
            AsyncOperation async = Application.LoadLevelAsync( Application.loadedLevelName );
            yield return async;
        }
        if(tagb == "menu" ) {
            Time.timeScale = 1;
            lo.active = true;
            GameObject.Find("RecordingGamePlay").SendMessage("EndGameRecord");
            AsyncOperation async1 = Application.LoadLevelAsync("Main_Menu");
            yield return async1;
        }
        if(tagb == "quit" ) {
            Time.timeScale = 1;
            GameObject.Find("RecordingGamePlay").SendMessage("EndGameRecord");
            print("TORLARA Closed");
            Torlara.QuitGame();
        }
    }

    public void Main() {
    }
}
