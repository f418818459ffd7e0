// Stand-in for the NGUI user-interface kit: UILabel, UIButton, UISlider (onValueChange), UIPopupList
// (onSelectionChange), UITexture and UIDraggablePanel, with the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : Behaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UIButton : Behaviour
{
	public bool isEnabled = true;
}

public class UISlider : Behaviour
{
	public delegate void OnValueChange(float val);
	public OnValueChange onValueChange;
	float mValue = 1;
	/// <summary>Setting the value (as the player's drag does) calls onValueChange.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); if (onValueChange != null) onValueChange(mValue); }
	}
}

public class UIPopupList : Behaviour
{
	public delegate void OnSelectionChange(string item);
	public OnSelectionChange onSelectionChange;
	public List<string> items = new List<string>();
	string mSelection;
	/// <summary>Setting the selection (as the player's choice does) calls onSelectionChange.</summary>
	public string selection
	{
		get { return mSelection; }
		set { if (mSelection == value) return; mSelection = value; if (onSelectionChange != null) onSelectionChange(value); }
	}
}

public class UITexture : Behaviour
{
	public Texture mainTexture = new Texture();
}

public class UIDraggablePanel : Behaviour
{
	public int resets;
	public void ResetPosition() { resets++; }
}
