// Stand-in for Unity's cameras, renderers, materials, audio, particles and textures (UnityEngine):
// plain data that the game sets and reads; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public static Camera main { get { GameObject g = GameObject.FindWithTag ("MainCamera"); return g ? g.GetComponent<Camera> () : null; } }

		/// <summary>A screen point (pixels) to the world at z's distance along the view; an orthographic camera's view is orthographicSize high whatever z.</summary>
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			float half_h = orthographic ? orthographicSize : Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z, half_w = half_h * Screen.width / Screen.height;
			Vector3 local = new Vector3 ((position.x / Screen.width * 2f - 1f) * half_w, (position.y / Screen.height * 2f - 1f) * half_h, position.z);
			return transform.TransformPoint (new Vector3 (local.x / transform.lossyScale.x, local.y / transform.lossyScale.y, local.z / transform.lossyScale.z));
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it cannot find; this stub returns a new shader for
		/// any name.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material (Shader shader) { this.shader = shader; }
		public Material (Material source) { shader = source.shader; color = source.color; mainTextureOffset = source.mainTextureOffset; name = source.name; }
	}

	public class Renderer : Component
	{
		Material own;
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get {
				if (own == null) own = sharedMaterial == null ? new Material ((Shader)null) : new Material (sharedMaterial);
				return own;
			}
			set { own = value; sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> points = new List<Vector3> ();
		/// <summary>
		/// Unity logs an error for an index at or past positionCount; this stub grows the list with
		/// zero points instead.
		/// </summary>
		public void SetPosition (int index, Vector3 position) { while (points.Count <= index) points.Add (Vector3.zero); points[index] = position; }
	}

	public class TrailRenderer : Renderer { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
		internal MinMaxCurve rate = new MinMaxCurve (10f);

		public struct EmissionModule
		{
			internal ParticleSystem system;
			public bool enabled;
			public MinMaxCurve rate { get { return system.rate; } set { system.rate = value; } }
		}

		public struct MinMaxCurve
		{
			public float constantMax;
			public MinMaxCurve (float constant) { constantMax = constant; }
			public static implicit operator MinMaxCurve (float constant) { return new MinMaxCurve (constant); }
		}
	}

	public enum TextureFormat { RGB24, RGBA32, ARGB32 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		Color[] pixels;

		public Texture2D (int width, int height) : this (width, height, TextureFormat.RGBA32, false) { }
		public Texture2D (int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		/// <summary>The screen is blank here: the read region becomes black.</summary>
		public void ReadPixels (Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) pixels[(destY + y) * width + destX + x] = Color.black;
		}
		public void Apply () { }
		/// <summary>
		/// Unity decodes PNG or JPG data, resizes the texture and returns false for data it cannot
		/// read. This stub keeps the pixels and size and returns true for any non-empty array.
		/// </summary>
		public bool LoadImage (byte[] data) { return data != null && data.Length > 0; }
		/// <summary>A real PNG of the pixels (RGB, no compression beyond a stored deflate block per row).</summary>
		public byte[] EncodeToPNG ()
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream ();
			for (int y = height - 1; y >= 0; y--) {
				raw.WriteByte (0);
				for (int x = 0; x < width; x++) {
					Color c = pixels[y * width + x];
					raw.WriteByte ((byte)(Mathf.Clamp01 (c.r) * 255f));
					raw.WriteByte ((byte)(Mathf.Clamp01 (c.g) * 255f));
					raw.WriteByte ((byte)(Mathf.Clamp01 (c.b) * 255f));
				}
			}
			System.IO.MemoryStream z = new System.IO.MemoryStream ();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream (z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo (zs);
			System.IO.MemoryStream png = new System.IO.MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			Big_Endian (header, 0, (uint)width);
			Big_Endian (header, 4, (uint)height);
			header[8] = 8;
			header[9] = 2;
			Chunk (png, "IHDR", header);
			Chunk (png, "IDAT", z.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static void Big_Endian (byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk (System.IO.Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			Big_Endian (len, 0, (uint)data.Length);
			byte[] body = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes (type, 0, 4, body, 0);
			Array.Copy (data, 0, body, 4, data.Length);
			uint c = 0xffffffff;
			foreach (byte b in body) {
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
			}
			Big_Endian (crc, 0, c ^ 0xffffffff);
			s.Write (len, 0, 4);
			s.Write (body, 0, body.Length);
			s.Write (crc, 0, 4);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The rect and pivot are ignored here, while Unity uses them to set the sprite's area of
		/// the texture and its origin.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}
}
