/*
 * Offers two public parameterless methods, GoBack and QuitGameNow, with empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
public class TorlaraGamePlayJS : MonoBehaviour {
    public virtual void GoBack() {
    }

    public virtual void QuitGameNow() {
    }
}
