// Part of the engine stand-in: the engine's own components (camera, renderers, colliders, particles, LOD), value holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public partial class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }

		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public float aspect { get { return pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; } }

		// The first enabled camera tagged MainCamera; else the first enabled camera.
		public static Camera main
		{
			// Unity returns null when no enabled camera carries the MainCamera tag, rather than
			// falling back to another camera.
			get
			{
				Camera first = null;
				foreach (Object o in Lifecycle.FindActiveObjects(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		/// <summary>
		/// Fixed at null here; Unity gives the camera that is rendering at that moment.
		/// </summary>
		public static Camera current { get { return null; } }

		public void Render() { }

		private Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

		private float HalfHeightAt(float z)
		{
			return orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = ToCamera(position);
			float halfH = HalfHeightAt(l.z);
			float halfW = halfH * aspect;
			float nx = halfW == 0f ? 0f : l.x / halfW, ny = halfH == 0f ? 0f : l.y / halfH;
			return new Vector3(rect.x * Screen.width + (nx * 0.5f + 0.5f) * pixelWidth, rect.y * Screen.height + (ny * 0.5f + 0.5f) * pixelHeight, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeightAt(position.z);
			float halfW = halfH * aspect;
			float nx = pixelWidth == 0 ? 0f : ((position.x - rect.x * Screen.width) / pixelWidth - 0.5f) * 2f;
			float ny = pixelHeight == 0 ? 0f : ((position.y - rect.y * Screen.height) / pixelHeight - 0.5f) * 2f;
			return transform.position + transform.rotation * new Vector3(nx * halfW, ny * halfH, position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(pixelWidth == 0 ? 0f : (s.x - rect.x * Screen.width) / pixelWidth, pixelHeight == 0 ? 0f : (s.y - rect.y * Screen.height) / pixelHeight, s.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(rect.x * Screen.width + position.x * pixelWidth, rect.y * Screen.height + position.y * pixelHeight, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(origin, transform.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(origin, far - origin);
		}
	}

	public partial class Renderer : Component
	{
		private Material m_material;
		private Material[] m_materials;
		private bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		/// <summary>
		/// Unity reports whether some camera actually sees the renderer; this stub only checks its
		/// enabled flag and whether its object is active.
		/// </summary>
		public bool isVisible { get { return m_enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		/// <summary>
		/// A zero-size box at the object's position, where Unity gives the world box around the
		/// rendered geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Material sharedMaterial
		{
			get { return m_material; }
			set { m_material = value; if (m_materials != null && m_materials.Length > 0) m_materials[0] = value; }
		}

		public Material material
		{
			// Unity's getter swaps in a copy of the shared material owned by this renderer; this
			// stub hands back the shared material itself, so edits reach every holder of it.
			get
			{
				if ((object)m_material == null) m_material = new Material((Shader)null) { name = "Default-Material" };
				return m_material;
			}
			set { sharedMaterial = value; }
		}

		public Material[] sharedMaterials
		{
			get { return m_materials ?? ((object)m_material == null ? new Material[0] : new[] { m_material }); }
			set { m_materials = value; m_material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] materials
		{
			get { return (Material[])sharedMaterials.Clone(); }
			set { sharedMaterials = value; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties) { }
		public void GetPropertyBlock(MaterialPropertyBlock dest) { }
	}

	public partial class MeshRenderer : Renderer { }

	public partial class SkinnedMeshRenderer : Renderer
	{
		private readonly Dictionary<int, float> m_weights = new Dictionary<int, float>();
		public Mesh sharedMesh { get; set; }
		public void SetBlendShapeWeight(int index, float value) { m_weights[index] = value; }
		public float GetBlendShapeWeight(int index) { float v; return m_weights.TryGetValue(index, out v) ? v : 0f; }
	}

	public partial class SpriteRenderer : Renderer
	{
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public partial class LineRenderer : Renderer
	{
		private Vector3[] m_positions = new Vector3[0];

		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool useWorldSpace { get; set; } = true;

		public int positionCount
		{
			get { return m_positions.Length; }
			set { Array.Resize(ref m_positions, Math.Max(0, value)); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < m_positions.Length) m_positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return m_positions[index]; }

		public void SetPositions(Vector3[] positions)
		{
			m_positions = (Vector3[])positions.Clone();
		}
	}

	public partial class MeshFilter : Component
	{
		private Mesh m_mesh;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }

		public Mesh mesh
		{
			get
			{
				if ((object)m_mesh == null) m_mesh = new Mesh();
				return m_mesh;
			}
			set { m_mesh = value; }
		}
	}

	public partial class Collider : Component
	{
		private bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public partial class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	public partial class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public Vector3 velocity { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// Unity applies the force at the next physics step over the fixed time step; this stub
		/// changes velocity at once, scaled by Time.deltaTime.
		/// </summary>
		public void AddForce(Vector3 force) { if (mass > 0f) velocity += force / mass * Time.deltaTime; }
	}

	public partial struct LOD
	{
		public float screenRelativeTransitionHeight;
		public Renderer[] renderers;

		public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
		{
			this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
			this.renderers = renderers;
		}
	}

	public partial class LODGroup : Component
	{
		private LOD[] m_lods = new LOD[0];
		public LOD[] GetLODs() { return (LOD[])m_lods.Clone(); }
		public void SetLODs(LOD[] lods) { m_lods = lods == null ? new LOD[0] : (LOD[])lods.Clone(); }
		public void RecalculateBounds() { }
	}

	public partial class ParticleSystem : Component
	{
		private int m_particleCount;

		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool isPlaying { get; private set; } = true;
		public int particleCount { get { return m_particleCount; } }

		public void Emit(int count) { m_particleCount += Math.Max(0, count); }
		public void Clear() { m_particleCount = 0; }
		public void Clear(bool withChildren) { Clear(); }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Advances no particles, whereas Unity fast-forwards the system by t seconds.
		/// </summary>
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren) { }
		public void Simulate(float t, bool withChildren, bool restart) { if (restart) Clear(); }
	}
}
