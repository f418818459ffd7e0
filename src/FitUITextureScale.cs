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

    public new void Start()
    {
        UITexture uITexture = (UITexture)base.transform.GetComponent(typeof(UITexture));
        float num = Config.screenWidth;
        float num2 = Config.screenHeight;
        if (!this.fitToScreen)
        {
            num = this.fitToSize.x;
            num2 = this.fitToSize.y;
        }
        // Starts from the texture's pixel size.
        if (uITexture)
        {
            float x = (float)uITexture.mainTexture.width;
            base.transform.localScale = new Vector3(x, (float)uITexture.mainTexture.height, base.transform.localScale.z);
        }
        // Overrides the texture size only when both components are positive.
        if (this.customOriginalSize.x > 0f && this.customOriginalSize.y > 0f)
        {
            float x2 = this.customOriginalSize.x;
            base.transform.localScale = new Vector3(x2, this.customOriginalSize.y, base.transform.localScale.z);
        }
        float num3 = num / num2;
        float num4 = base.transform.localScale.x / base.transform.localScale.y;
        if (num3 > num4)
        {
            float num5 = num / base.transform.localScale.x;
            // Vector3 times float also scales z, so z is multiplied by the same factor.
            base.transform.localScale *= num5;
        }
        else
        {
            float num5 = num2 / base.transform.localScale.y;
            base.transform.localScale *= num5;
        }
    }
}
