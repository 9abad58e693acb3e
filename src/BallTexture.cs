/*
 * Sets this object's renderer material once at Start from the saved "Ball" integer: 0 or unset
 * gives classicBall, any other value goldBall.
 */
using System;
using UnityEngine;

[Serializable]
public class BallTexture : MonoBehaviour {
    public Material classicBall;
    public Material goldBall;

    public virtual void Start() {
        var ball = PlayerPrefs.GetInt ("Ball", 0);
        if (ball == 0) GetComponent<Renderer>().material = classicBall; else GetComponent<Renderer>().material = goldBall;
    }

    public virtual void Update() {
    }
}
