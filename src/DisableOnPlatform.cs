/*
 * Deactivates its GameObject and all children whenever disableAndroid is set, checking at Start,
 * on each enable and every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class DisableOnPlatform : MonoBehaviour
{
    public bool disableAndroid;

    public bool disableIOS;

    public bool disableWEB;

    public void Start()
    {
        this.Update();
    }

    public void OnEnable()
    {
        if (this.disableAndroid)
        {
            base.gameObject.SetActiveRecursively(false);
        }
    }

    public void Update()
    {
        this.OnEnable();
    }
}
