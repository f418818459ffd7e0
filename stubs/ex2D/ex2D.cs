// Stand-in for the ex2D sprite kit: exAtlas, exSprite, exSpriteFont, exSpriteAnimation, exSpriteAnimClip and
// exScreenPosition, with the members the game calls. Sprites keep their frame name, size, scale and color;
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sprite atlas: the names of its frames.</summary>
public class exAtlas : Object
{
	public class Element { public string name; }
	public List<string> names = new List<string>();
	public int GetIndexByName(string name) { return names.IndexOf(name); }
}

public class exSprite : Behaviour
{
	public exAtlas atlas;
	public int index = -1;
	public float width = 64, height = 64;
	public Vector2 scale = Vector2.one;
	public Color color = Color.white;
	public string spriteName { get { return atlas != null && index >= 0 && index < atlas.names.Count ? atlas.names[index] : null; } }

	public bool isHFlipped;
	public void HFlip() { isHFlipped = !isHFlipped; }

	/// <summary>The atlas element shown (its name is the frame name).</summary>
	public exAtlas.Element GetCurrentElement() { return new exAtlas.Element { name = spriteName }; }

	public void SetSprite(exAtlas atlas, int index, bool checkSize)
	{
		this.atlas = atlas;
		this.index = index;
	}
}

public class exSpriteFont : Behaviour
{
	public string text = "";
	public Color topColor = Color.white, botColor = Color.white;
	public Color color = Color.white;
}

/// <summary>An animation clip: its name only.</summary>
public class exSpriteAnimClip : Object
{
}

public class exSpriteAnimation : Behaviour
{
	public string playing;
	public void Play(string name) { playing = name; }
	public bool IsPlaying(string name) { return playing == name; }
}

/// <summary>Places an object at a screen position (x, y in pixels).</summary>
public class exScreenPosition : Behaviour
{
	public float x, y;
}
