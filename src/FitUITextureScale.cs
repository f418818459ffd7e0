/*
 * Makes a UITexture cover a target area, either the logical screen from Config or fitToSize,
 * keeping its aspect ratio. The transform's x and y scale serve as the pixel size. They are set
 * first to the texture's own size, or to customOriginalSize when both its parts are positive, and
 * then multiplied uniformly so one side matches the target and the other overflows.
 */
using System;
using UnityEngine;

/// <summary>
/// Sizes a UITexture to cover the screen (or fitToSize), using the transform scale as its pixel size.
/// </summary>
[Serializable]
public class FitUITextureScale : MonoBehaviour
{
    public bool fitToScreen = true;

    public Vector2 fitToSize;

    public Vector2 customOriginalSize;

    public void Start()
    {
        UITexture texture = (UITexture)base.transform.GetComponent(typeof(UITexture));
        float targetWidth = Config.screenWidth;
        float targetHeight = Config.screenHeight;
        if (!this.fitToScreen)
        {
            targetWidth = this.fitToSize.x;
            targetHeight = this.fitToSize.y;
        }
        if (texture)
        {
            base.transform.localScale = new Vector3(texture.mainTexture.width, texture.mainTexture.height, base.transform.localScale.z);
        }
        if (this.customOriginalSize.x > 0f && this.customOriginalSize.y > 0f)
        {
            base.transform.localScale = new Vector3(this.customOriginalSize.x, this.customOriginalSize.y, base.transform.localScale.z);
        }
        float targetAspect = targetWidth / targetHeight;
        float textureAspect = base.transform.localScale.x / base.transform.localScale.y;
        // Example: target 640x1137.8 (aspect 0.56) and texture 1024x768 (aspect 1.33) take the
        // height branch, scaling by about 1.48 to roughly 1517x1138, so the width overflows. The
        // whole vector is multiplied, so z is scaled as well.
        if (targetAspect > textureAspect)
        {
            float scale = targetWidth / base.transform.localScale.x;
            base.transform.localScale *= scale;
        }
        else
        {
            float scale = targetHeight / base.transform.localScale.y;
            base.transform.localScale *= scale;
        }
    }
}
