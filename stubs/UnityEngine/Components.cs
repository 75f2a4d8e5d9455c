// Stand-in for Unity's built-in components and assets: Animation, AudioSource, Camera, colliders, Texture2D... (no rendering, sound or physics here).
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public bool Play() { return true; }
		public bool Play(string clip) { return true; }
		public IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return GameObject.Find("Main Camera")?.GetComponent<Camera>(); } }
		public static Camera mainCamera { get { return main; } }
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2, p.y + Screen.height / 2, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray { origin = p, direction = new Vector3(0, 0, 1) }; }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Collider : Component
	{
		public PhysicMaterial material = new PhysicMaterial();
	}

	public class BoxCollider : Collider
	{
		public Vector3 size;
	}

	public class CapsuleCollider : Collider { }

	public enum PhysicMaterialCombine { Average, Minimum, Multiply, Maximum }

	public class PhysicMaterial : Object
	{
		public float bounciness;
		public PhysicMaterialCombine bounceCombine;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity, angularVelocity;
		public void AddForce(Vector3 force) { velocity = velocity + force; }
	}

	public class Collision
	{
		public GameObject gameObject { get; set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle textField = new GUIStyle(), textArea = new GUIStyle();
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	// Pixels are kept (blank unless set), so scaling and PNG encoding give real images of the right size.
	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			m_pixels = new Color[width * height];
		}

		public Color[] GetPixels(int miplevel) { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length)); }
		public Color GetPixelBilinear(float u, float v)
		{
			int x = Math.Clamp((int)(u * width), 0, width - 1), y = Math.Clamp((int)(v * height), 0, height - 1);
			return m_pixels[y * width + x];
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = m_pixels[y * width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Clamp(f * 255, 0, 255));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", Be(width), Be(height), new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND");
			return png.ToArray();
		}

		static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, params byte[][] parts)
		{
			var body = new MemoryStream();
			foreach (char ch in type) body.WriteByte((byte)ch);
			foreach (byte[] p in parts) body.Write(p);
			byte[] b = body.ToArray();
			uint crc = 0xffffffff;
			foreach (byte x in b)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(Be(b.Length - 4));
			s.Write(b);
			s.Write(Be((int)~crc));
		}
	}
}
