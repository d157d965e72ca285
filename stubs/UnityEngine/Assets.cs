// Part of the engine stand-in: asset objects (TextAsset, textures, materials, shaders, meshes), plain value holders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		private byte[] m_bytes;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			m_bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(byte[] bytes, string name)
		{
			m_bytes = bytes ?? new byte[0];
			this.name = name;
		}

		public byte[] bytes { get { return m_bytes; } }

		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		BGRA32 = 14
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public partial class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public int anisoLevel { get; set; } = 1;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public partial class Texture2D : Texture
	{
		private Color[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			Resize(width, height);
			format = textureFormat;
		}

		public TextureFormat format { get; private set; }

		private void Resize(int w, int h)
		{
			m_width = Math.Max(0, w);
			m_height = Math.Max(0, h);
			m_pixels = new Color[m_width * m_height];
		}

		public static Texture2D whiteTexture
		{
			get
			{
				Texture2D t = new Texture2D(4, 4);
				for (int i = 0; i < t.m_pixels.Length; i++) t.m_pixels[i] = Color.white;
				return t;
			}
		}

		/// <summary>
		/// All three overloads do nothing; pixels live only in the array. Unity uploads the pixel
		/// data to the GPU here.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public Color GetPixel(int x, int y)
		{
			// Coordinates are always clamped, whatever wrapMode says; Unity repeats them when the
			// wrap mode is Repeat. For example, on a 4-wide texture x = 5 reads column 3 here,
			// where Unity's Repeat would read column 1.
			if (m_width == 0 || m_height == 0) return Color.clear;
			x = Mathf.Clamp(x, 0, m_width - 1);
			y = Mathf.Clamp(y, 0, m_height - 1);
			return m_pixels[y * m_width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			m_pixels[y * m_width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		public Color32[] GetPixels32()
		{
			Color32[] c = new Color32[m_pixels.Length];
			for (int i = 0; i < c.Length; i++) c[i] = m_pixels[i];
			return c;
		}

		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < Math.Min(colors.Length, m_pixels.Length); i++) m_pixels[i] = colors[i];
		}

		// Reads from the active render target: nothing is rendered here, so the pixels become clear.
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					SetPixel(destX + i, destY + j, Color.clear);
		}

		// Takes the size of a PNG image and its format (RGB24 without alpha, else ARGB32); the pixels
		// stay blank (no image decoding here).
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is recognized, so JPEG bytes return false and leave the texture as it
			// was; Unity's LoadImage decodes JPG as well.
			if (data == null || data.Length < 26) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				Resize(w, h);
				format = data[25] == 2 ? TextureFormat.RGB24 : TextureFormat.ARGB32;
				return true;
			}
			return false;
		}

		public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }

		// A PNG file of the pixels (RGBA, 8 bits a channel).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = m_pixels[y * m_width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
				raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteInt(ihdr, 0, m_width);
			WriteInt(ihdr, 4, m_height);
			ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new[] { typeBytes, data })
				foreach (byte b in part)
				{
					crc ^= b;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			crc ^= 0xFFFFFFFF;
			byte[] crcBytes = new byte[4];
			WriteInt(crcBytes, 0, (int)crc);
			s.Write(crcBytes, 0, 4);
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	public enum RenderTextureReadWrite
	{
		Default = 0,
		Linear = 1,
		sRGB = 2
	}

	public partial class RenderTexture : Texture
	{
		private bool m_created;

		public RenderTexture(int width, int height, int depth)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
		{
			this.format = format;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		public bool Create() { m_created = true; return true; }
		public bool IsCreated() { return m_created; }
		public void Release() { m_created = false; }
	}

	public partial class Shader : Object
	{
		public bool isSupported { get { return true; } }

		/// <summary>
		/// Any name yields a new shader, so a missing shader is never reported; Unity returns null
		/// when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public partial class Material : Object
	{
		private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			if ((object)source == null) return;
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> kv in source.m_values) m_values[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		private T Get<T>(string key, T fallback)
		{
			object v;
			return m_values.TryGetValue(key, out v) && v is T t ? t : fallback;
		}

		public void SetColor(string name, Color value) { m_values["c:" + name] = value; }
		public Color GetColor(string name) { return Get("c:" + name, Color.white); }
		public void SetFloat(string name, float value) { m_values["f:" + name] = value; }
		public float GetFloat(string name) { return Get("f:" + name, 0f); }
		public void SetInt(string name, int value) { m_values["f:" + name] = (float)value; }
		public int GetInt(string name) { return (int)Get("f:" + name, 0f); }
		public void SetVector(string name, Vector4 value) { m_values["v:" + name] = value; }
		public Vector4 GetVector(string name) { return Get("v:" + name, Vector4.zero); }
		public void SetTexture(string name, Texture value) { m_values["t:" + name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>("t:" + name, null); }
		public void SetTextureOffset(string name, Vector2 value) { m_values["o:" + name] = value; }
		public Vector2 GetTextureOffset(string name) { return Get("o:" + name, Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { m_values["s:" + name] = value; }
		public Vector2 GetTextureScale(string name) { return Get("s:" + name, Vector2.one); }
		public bool HasProperty(string name)
		{
			// True only once a value has been set for that property name; Unity checks the
			// properties declared by the material's shader.
			foreach (string k in m_values.Keys) if (k.Substring(2) == name) return true;
			return false;
		}
	}

	public partial class MaterialPropertyBlock
	{
		private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		public void SetFloat(string name, float value) { m_values[name] = value; }
		public void SetColor(string name, Color value) { m_values[name] = value; }
		public void SetTexture(string name, Texture value) { m_values[name] = value; }
		public void Clear() { m_values.Clear(); }
	}

	public enum MeshTopology
	{
		Triangles = 0,
		Quads = 2,
		Lines = 3,
		LineStrip = 4,
		Points = 5
	}

	public partial class Mesh : Object
	{
		private readonly Dictionary<int, int[]> m_indices = new Dictionary<int, int[]>();

		public Mesh() { }

		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public int subMeshCount { get; set; } = 1;
		public int blendShapeCount { get { return 0; } }
		public int vertexCount { get { return vertices.Length; } }
		public Bounds bounds { get; set; }

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
			m_indices.Clear();
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { m_indices[submesh] = indices; }
		public int[] GetIndices(int submesh) { int[] i; return m_indices.TryGetValue(submesh, out i) ? i : new int[0]; }

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			// Every normal becomes Vector3.back, whatever the triangles are; Unity computes each
			// normal from the surrounding triangles.
			for (int i = 0; i < n.Length; i++) n[i] = Vector3.back;
			normals = n;
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 lo = vertices[0], hi = vertices[0];
			foreach (Vector3 v in vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
			bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}

	public partial class Sprite : Object
	{
	}

	public partial class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		/// <summary>
		/// Does nothing here; Unity poses the object as the clip has it at that time.
		/// </summary>
		public void SampleAnimation(GameObject go, float time) { }
	}

	public partial class RuntimeAnimatorController : Object
	{
	}
}
