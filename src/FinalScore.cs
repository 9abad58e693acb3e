/*
 * Attaches a MonoBehaviour whose Start, Update and Main hooks do nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FinalScore : MonoBehaviour {
    public virtual void Start (){
	}

    public virtual void Update (){
	}
    public virtual void Main (){}
}
