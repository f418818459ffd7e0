using System;
using UnityEngine;

/// <summary>
/// Scales the sprite uniformly so it covers the screen (or fitToSize). The side that matches is
/// pinned to it and the other side overflows.
/// </summary>
[Serializable]
public class FitExSpriteScale : MonoBehaviour
{
    public bool fitToScreen = true;

    public Vector2 fitToSize;

    public new void Start()
    {
        exSprite exSprite = (exSprite)base.transform.GetComponent(typeof(exSprite));
        float num = Config.screenWidth;
        float num2 = Config.screenHeight;
        if (!this.fitToScreen)
        {
            num = this.fitToSize.x;
            num2 = this.fitToSize.y;
        }
        float num3 = num / num2;
        float num4 = exSprite.width / exSprite.height;
        // If the target is wider than the sprite, the width is matched. Example: screen 640x1138
        // (0.56) and sprite 640x960 (0.67) match on height, a factor of about 1.19.
        if (num3 > num4)
        {
            float num5 = num / exSprite.width;
            exSprite.width *= num5;
            exSprite.height *= num5;
        }
        else
        {
            float num5 = num2 / exSprite.height;
            exSprite.width *= num5;
            exSprite.height *= num5;
        }
    }
}
