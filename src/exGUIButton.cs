/*
 * Makes a sprite act as a clickable button. Each frame it casts a ray from the mouse into the
 * object's collider. It sends ButtonDown when the left button is pressed over the collider, and
 * ButtonUp when it is released over it after such a press. Disabled always shows disabledColor;
 * otherwise pressed or selected shows selectedColor, else color.
 */
using System;
using UnityEngine;

[Serializable]
public class exGUIButton : MonoBehaviour
{
    private Transform myTransform;
    private RaycastHit hit;
    private exSprite sprite;
    private bool isButtonDown;
    public bool isSelected;
    public bool isDisabled;
    public Color color;
    public Color selectedColor;
    public Color disabledColor;

    public exGUIButton()
    {
        color = new Color(1f, 1f, 1f, 1f);
        selectedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        disabledColor = new Color(1f, 0.3f, 0.3f, 1f);
    }

    public virtual void Awake()
    {
        this.myTransform = this.transform;
        // Start and Update tint this exSprite, so the object needs one.
        this.sprite = ((exSprite) this.myTransform.GetComponent(typeof(exSprite)));
        this.isButtonDown = false;
        // Awake resets isSelected, so a value set in the inspector is cleared before Start reads
        // it.
        this.isSelected = false;
    }

    public virtual void Start()
    {
        if (this.isDisabled)
            this.sprite.color = this.disabledColor;
        else if (this.isSelected)
            this.sprite.color = this.selectedColor;
    }

    public virtual void Update()
    {
        if (this.isDisabled)
            this.sprite.color = this.disabledColor;
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (this.collider.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out this.hit, Mathf.Infinity))
                {
                    this.gameObject.SendMessage("ButtonDown", SendMessageOptions.DontRequireReceiver);
                    // The press is kept so the sprite stays tinted even if the pointer leaves the
                    // collider before release.
                    this.isButtonDown = true;
                }
            }
            if (this.isButtonDown && Input.GetMouseButtonUp(0))
            {
                if (this.collider.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out this.hit, Mathf.Infinity))
                    this.gameObject.SendMessage("ButtonUp", SendMessageOptions.DontRequireReceiver);
                // This is cleared on every release, so a release off the button ends the press
                // without sending ButtonUp.
                this.isButtonDown = false;
            }
            if (this.isSelected || this.isButtonDown)
                this.sprite.color = this.selectedColor;
            else
                this.sprite.color = this.color;
        }
    }

    public virtual void Main()
    {
    }
}
