/*
 * Every frame, copies targetTransform's position to this object, and its forward direction when
 * faceForward is set; targetTransform must be assigned first.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowTransform : MonoBehaviour {
    public Transform targetTransform;
    public bool faceForward;
    private Transform thisTransform;

    public virtual void Start() {
        thisTransform = transform;
    }

    public virtual void Update() {
        thisTransform.position = targetTransform.position;
        if (faceForward) thisTransform.forward = targetTransform.forward;
    }
}
