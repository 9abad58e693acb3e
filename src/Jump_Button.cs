/*
 * Each frame, checks every touch against this object's GUITexture using HitTest.
 */
using System;
using UnityEngine;

[Serializable]
public class Jump_Button : MonoBehaviour {
    public GameObject player;


    public virtual void Update() {


        for (var i = 0; i < Input.touchCount; i ++) {
            var touch = Input.touches [i];
            // Only touches in their first frame pass, so a held finger is tested once rather than
            // every frame.
            if (touch.phase == TouchPhase.Began ) {
                if (GetComponent<GUITexture>().HitTest (touch.position)) {
                }
            }
        }
    }
}
