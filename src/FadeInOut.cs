/*
 * Full-screen fade done by changing the alpha of this object's renderer material. Awake stores the
 * material, registers the static instance and hides the renderer. FadeIn raises alpha from 0 to 1
 * over _time seconds and leaves the overlay drawn; FadeOut lowers it from 1 to 0 and hides the
 * renderer at the end. Each fade is a separate coroutine, so two started together both write the
 * alpha every frame.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FadeInOut : MonoBehaviour
{
    private Material fadeMat;

    private Transform myTransform;

    private float alphaValue;

    public static FadeInOut instance;

    public void Awake()
    {
        this.myTransform = base.transform;
        FadeInOut.instance = this;
        this.fadeMat = this.myTransform.renderer.material;
        this.myTransform.renderer.enabled = false;
    }

    public void Start()
    {
        // Sets a fixed orientation; the renderer stays hidden until a fade starts.
        this.myTransform.rotation = Quaternion.Euler(270f, 0f, 0f);
        this.myTransform.renderer.enabled = false;
    }

    public void FadeIn(float _time)
    {
        base.StartCoroutine(this.cFadeIn(_time));
    }

    public void FadeOut(float _time)
    {
        base.StartCoroutine(this.cFadeOut(_time));
    }

    /// <summary>
    /// Clears only the static reference; the GameObject and its component stay alive.
    /// </summary>
    public void Destroy()
    {
        FadeInOut.instance = null;
    }

    public IEnumerator cFadeIn(float _time)
    {
        this.myTransform.renderer.enabled = true;
        this.fadeMat.color = new Color(this.fadeMat.color.r, this.fadeMat.color.g, this.fadeMat.color.b, 0f);
        float value = 0f;
        while (value < 1f)
        {
            // Each frame adds deltaTime/_time, so alpha reaches 1 after about _time seconds: _time
            // 0.5 at 60 fps adds about 0.033 per frame, roughly 30 frames. A _time of 0 gives an
            // infinite step and ends after one frame.
            value += Time.deltaTime / _time;
            this.fadeMat.color = new Color(this.fadeMat.color.r, this.fadeMat.color.g, this.fadeMat.color.b, value);
            yield return 0;
        }
        yield break;
    }

    public IEnumerator cFadeOut(float _time)
    {
        this.myTransform.renderer.enabled = true;
        this.fadeMat.color = new Color(this.fadeMat.color.r, this.fadeMat.color.g, this.fadeMat.color.b, 1f);
        float value = 1f;
        while (value > 0f)
        {
            value -= Time.deltaTime / _time;
            this.fadeMat.color = new Color(this.fadeMat.color.r, this.fadeMat.color.g, this.fadeMat.color.b, value);
            // Once fully transparent the overlay stops drawing, so it no longer covers the scene.
            if (value <= 0f)
            {
                this.myTransform.renderer.enabled = false;
            }
            yield return 0;
        }
        yield break;
    }
}
