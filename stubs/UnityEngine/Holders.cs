// Stand-in for the Unity engine's media, physics and rendering components: plain holders of their values, nothing drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Animation : Behaviour
	{
		public string lastPlayed;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public bool Play(string animation) { lastPlayed = animation; return true; }
		public void Stop() { }
		public void Stop(string name) { }
		public bool IsPlaying(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string state;
		public void Play(string stateName) { state = stateName; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
	}

	public class AudioClip : Object { }

	// Plays nothing: keeps what it was told, the clip and its volume (a one-shot's too), the loop, and whether it plays or is paused.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public void Play() { isPlaying = clip != null; isPaused = false; }
		public void Stop() { isPlaying = isPaused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void UnPause() { if (isPaused) { isPaused = false; isPlaying = true; } }
		public void PlayOneShot(AudioClip c, float volumeScale) { clip = c; volume = volumeScale; }
	}

	public class UnityException : Exception { public UnityException(string message) : base(message) { } }

	public struct CharacterInfo { public Rect vert; }

	// A font draws the characters of its ranges (pairs of first and last code point); with none, every character.
	public class Font : Object
	{
		public int[] ranges = new int[0];
		public bool HasCharacter(char c)
		{
			if (ranges.Length == 0) return true;
			for (int i = 0; i + 1 < ranges.Length; i += 2) if (c >= ranges[i] && c <= ranges[i + 1]) return true;
			return false;
		}
		public void RequestCharactersInTexture(string characters) { }
		public bool GetCharacterInfo(char c, out CharacterInfo info)
		{
			info = new CharacterInfo();
			if (!HasCharacter(c)) return false;
			info.vert = new Rect(0, 0, 10, 10);
			return true;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color[Math.Max(0, width * height)];
		}
		// What the screen shows is not drawn here: a read gives a blank (white) picture.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}
		public void Apply() { }
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }

		// A real PNG of the pixels (RGB, 8 bits).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, (uint)width); Put(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4]; Put(len, 0, (uint)data.Length); s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			uint crc = 0xffffffff;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4]; Put(c, 0, crc ^ 0xffffffff); s.Write(c, 0, 4);
		}
	}

	public class Shader : Object { public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; } }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public int sortingOrder;
	}
	public class Sprite : Object { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
	}

	// An orthographic camera over the screen: its half height is orthographicSize world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public bool orthographic = true;
		public float depth;
		public Color backgroundColor;
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindWithTag("MainCamera");
				if (g != null && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>();
				return Object.FindObjectOfType<Camera>();
			}
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 local = new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
			return transform.position + local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = orthographicSize * 2f / Screen.height;
			Vector3 d = p - transform.position;
			return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
		}
	}

	// Reads file:// addresses from disk; this machine reaches no other address, so any other gives an error.
	public class WWW : IDisposable
	{
		public readonly string url;
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public WWW(string url)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://") && File.Exists(url.Substring(7))) bytes = File.ReadAllBytes(url.Substring(7));
			else { error = "no connection: " + url; bytes = new byte[0]; }
		}
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(error == null ? 2 : 8, error == null ? 2 : 8); } }
		public void Dispose() { }
	}
}
