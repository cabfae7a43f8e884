// Stand-in for the Unity engine's media, physics and rendering components: plain holders of their values, nothing drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public enum TextAnchor { UpperCenter }
	public enum FontStyle { Normal, BoldAndItalic }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Animation : Behaviour
	{
		public string lastPlayed;
		public bool Play(string animation) { lastPlayed = animation; return true; }
		public void Stop() { }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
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

	public class UnityException : Exception { }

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

	public class Material : Object
	{
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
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
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }
	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	// An orthographic camera over the screen: its half height is orthographicSize world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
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

	// Done at once: a file:// address of a file on disk gives a picture; this machine reaches no other address, so
	// any other gives the error picture (8 x 8).
	public class WWW
	{
		readonly bool found;
		public WWW(string url) { found = url != null && url.StartsWith("file://") && File.Exists(url.Substring(7)); }
		public Texture2D texture { get { return new Texture2D(found ? 2 : 8, found ? 2 : 8); } }
	}
}
