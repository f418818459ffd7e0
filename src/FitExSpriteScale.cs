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

    public void Start()
    {
        exSprite sprite = (exSprite)base.transform.GetComponent(typeof(exSprite));
        float targetWidth = Config.screenWidth;
        float targetHeight = Config.screenHeight;
        if (!this.fitToScreen)
        {
            targetWidth = this.fitToSize.x;
            targetHeight = this.fitToSize.y;
        }
        float targetAspect = targetWidth / targetHeight;
        float spriteAspect = sprite.width / sprite.height;
        // If the target is wider than the sprite, the width is matched. Example: screen 640x1138
        // (0.56) and sprite 640x960 (0.67) match on height, a factor of about 1.19.
        if (targetAspect > spriteAspect)
        {
            float scale = targetWidth / sprite.width;
            sprite.width *= scale;
            sprite.height *= scale;
        }
        else
        {
            float scale = targetHeight / sprite.height;
            sprite.width *= scale;
            sprite.height *= scale;
        }
    }
}
