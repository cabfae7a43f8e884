// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture), UIPanel and UIAtlas: they hold their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Left, Center, Right }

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

	/// <summary>The atlases here hold no sprite sizes: the sprite keeps its size.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeFreely }
	public enum Effect { None, Outline }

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

public class UIAtlas : MonoBehaviour { }
