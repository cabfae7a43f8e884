using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One bubble of the grid, on the ball prefab with its UISprite and Animation. The Type values are
/// the map codes, so a code casts straight to its type and its sprite is "bubble_" + code:
/// 1-8 colours, 9 skull, 10 empty cell, 11 bug target, 12 rock, 13 random, 14 thunder bubble,
/// 19 slime, 31-34 thorns, 41-45 bombs. Map codes 101-108 are iced colours (code - 100), and
/// codes 1NNC above 1000 are time bombs of colour C that go off after NN shots. 35 and 51-53 are
/// shooter-only types never found in maps.
/// </summary>
public class Bubble : MonoBehaviour {
	
	public enum Type
	{
		None = 0,
		Color1 = 1,
		Color2 = 2,
		Color3 = 3,
		Color4 = 4,
		Color5 = 5,
		Color6 = 6,
		Color7 = 7,
		Color8 = 8,
		Skull = 9,
		Null = 10,
		TARGET = 11,
		Rock = 12,
		BUBBLE_RANDOM = 13,
		BUBBLE_THUNDER = 14,
		SLIME = 19,
		THORN_L = 31,
		THORN_ML = 32,
		THORN_MR = 33,
		THORN_R = 34,
		THORN_COLL = 35,
		BOMB_1 = 41,
		BOMB_2 = 42,
		BOMB_3 = 43,
		BOMB_4 = 44,
		BOMB_5 = 45,
		FIRE = 51,
		RAIN = 52,
		THUNDER = 53
	}
	
	public enum RemoveType
	{
		Linked,
		Unlinked
	}
	
	/// <summary>Shots a slime waits before it spreads to a neighbour.</summary>
	const int slimeTurns = 3;
	/// <summary>Shots a time bomb gains when the player continues after it went off.</summary>
	const int boomTurnsAdded = 5;
	
	public Type type;
	public RemoveType removeType;
	public int score = 100;
	
	public bool isNull;
	public bool isIce;
	public bool isThorn;
	public bool isSlime;
	public bool isBoom;
	
	/// <summary>Bubbles a bomb can still remove in flight; a bomb of tier n starts with n.</summary>
	public int bombCount;
	
	int slimeCount;
	int boomCount;
	
	public static Type CharToType(int code)
	{
		return (Type)code;
	}
	
	public static Type GetRandomColor()
	{
		return (Type)Random.Range((int)Type.Color1, (int)Type.Color8 + 1);
	}
	
	/// <summary>A random entry of types, or any colour when the list is empty.</summary>
	public static Type GetRandomColorFromList(List<Type> types)
	{
		if(types.Count == 0)
		{
			return GetRandomColor();
		}
		return types[Random.Range(0, types.Count)];
	}
	
	/// <summary>
	/// Sets the sprite and state for a map code; type becomes the code's base type (the colour for
	/// ice and time bombs).
	/// </summary>
	public void setImg(int code)
	{
		isIce = false;
		isThorn = false;
		isSlime = false;
		isBoom = false;
		bombCount = 0;
		
		int img = code;
		if(code > 1000)
		{
			img = code % 10;
			isBoom = true;
			boomCount = (code / 10) % 100;
		}
		else if(code > 100)
		{
			img = code - 100;
			isIce = true;
		}
		
		type = CharToType(img);
		
		if(type == Type.SLIME)
		{
			isSlime = true;
			slimeCount = 0;
		}
		else if(type == Type.THORN_L || type == Type.THORN_ML || type == Type.THORN_MR || type == Type.THORN_R)
		{
			isThorn = true;
		}
		else if(type >= Type.BOMB_1 && type <= Type.BOMB_5)
		{
			bombCount = img - (int)Type.BOMB_1 + 1;
		}
		
		UISprite sprite = GetComponent<UISprite>();
		sprite.spriteName = "bubble_" + img;
		
		Transform ice = transform.FindChild("ice");
		if(isIce && ice == null)
		{
			GameObject obj = new GameObject();
			obj.name = "ice";
			UISprite spr = obj.AddComponent<UISprite>();
			obj.transform.parent = transform;
			spr.atlas = sprite.atlas;
			spr.spriteName = "bubble_99";
			spr.MakePixelPerfect();
			spr.depth = sprite.depth + 1;
			obj.transform.localPosition = new Vector3(0, 0, 0);
		}
		else if(!isIce && ice != null)
		{
			Destroy(ice.gameObject);
		}
	}
	
	/// <summary>Shows the colour the shooter took when it filled a random bubble.</summary>
	public void setRandom()
	{
		GetComponent<UISprite>().spriteName = "bubble_" + (int)type;
		animation.Play("setRandom");
	}
	
	public void setScore(int s)
	{
		score = s;
	}
	
	public void setRemoveType(RemoveType t)
	{
		removeType = t;
		if(t == RemoveType.Linked)
		{
			score = Vars.linkedScore;
		}
		else
		{
			score = Vars.unlinkedScore;
		}
	}
	
	/// <summary>Wobble away from a bubble that just landed; dir 1-6 from top-left clockwise.</summary>
	public void bling(int dir)
	{
		animation.Play("bling_" + dir);
	}
	
	public void fillMotion()
	{
		GetComponent<UISprite>().enabled = true;
		animation.Play("fillMotion");
	}
	
	public void rainbowEff()
	{
		animation.Play("rainbowEff");
	}
	
	/// <summary>A chain cracks the ice; the bubble stays as a plain colour.</summary>
	public void iceBreak()
	{
		isIce = false;
		Transform ice = transform.FindChild("ice");
		if(ice != null)
		{
			Destroy(ice.gameObject);
		}
	}
	
	public void removeThorn()
	{
		Destroy(gameObject);
	}
	
	/// <summary>Called once per shot; every slimeTurns shots the slime spreads to a neighbour.</summary>
	public void checkSlimeCount()
	{
		slimeCount++;
		if(slimeCount >= slimeTurns)
		{
			slimeCount = 0;
			GameObject.Find("Controller").SendMessage("makeSlime", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>Called once per shot; the time bomb goes off when its count runs out.</summary>
	public void checkBoomCount()
	{
		boomCount--;
		if(boomCount <= 0)
		{
			GameObject.Find("Controller").SendMessage("gameEnd_boom", this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void addBoomCount()
	{
		boomCount += boomTurnsAdded;
	}
}
