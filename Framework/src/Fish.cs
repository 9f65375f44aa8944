using System;
using UnityEngine;

/// <summary>
/// An object of a Pool. It sets Free when its job is done so the pool can hand it out again.
/// </summary>
public abstract class Fish : MonoBehaviour {

    public bool Free;

    protected virtual void Awake() {
    }

    public abstract Transform Ready(params object[] arg);
}
