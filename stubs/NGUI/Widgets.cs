// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture), UIPanel and UIAtlas: they hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Pivot pivot = Pivot.Center;
	public int depth = 0;
	public int width = 100;
	public int height = 100;

	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>The colour's alpha channel.</summary>
	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	float mFillAmount = 1f;

	/// <summary>How much of a filled sprite shows, 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>Takes the sprite's own size from the atlas, when the atlas knows the sprite.</summary>
	public void MakePixelPerfect()
	{
		UISpriteData sd = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sd == null) return;
		width = sd.width;
		height = sd.height;
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public enum Effect { None, Shadow, Outline }

	public string text = "";
	public Font trueTypeFont;
	public int fontSize = 16;
	public FontStyle fontStyle = FontStyle.Normal;
	public bool applyGradient = true;
	public bool supportEncoding = true;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
	public Color effectColor = Color.black;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public int startingRenderQueue = 3000;
	public float alpha = 1f;
}

/// <summary>One sprite of an atlas: its name and size.</summary>
[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		for (int i = 0; i < spriteList.Count; ++i)
			if (spriteList[i].name == name) return spriteList[i];
		return null;
	}
}
