// Stand-in for Vectrosity, the line-drawing library: VectorLine holds a line's points and looks; nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType
	{
		Continuous,
		Discrete,
		Points,
	}

	/// <summary>
	/// A named line with its own GameObject (rectTransform is its transform, so callers can parent it).
	/// Draw3D takes a snapshot of the points as the drawn line.
	/// </summary>
	public partial class VectorLine
	{
		private static Camera s_camera3D;

		private readonly GameObject m_GameObject;
		private bool m_Active = true;

		public string name;
		public List<Vector3> points3;
		public float lineWidth;
		public Color color = Color.white;
		public Material material;

		/// <summary>The points as last drawn, or empty before the first Draw3D.</summary>
		public List<Vector3> drawnPoints3 = new List<Vector3>();

		public VectorLine(string name, List<Vector3> points, float width)
		{
			this.name = name;
			points3 = points;
			lineWidth = width;
			m_GameObject = new GameObject(name);
		}

		public Transform rectTransform
		{
			get { return m_GameObject.transform; }
		}

		public int layer
		{
			get { return m_GameObject.layer; }
			set { m_GameObject.layer = value; }
		}

		/// <summary>An inactive line is hidden; its GameObject is deactivated too.</summary>
		public bool active
		{
			get { return m_Active; }
			set
			{
				m_Active = value;
				m_GameObject.SetActive(value);
			}
		}

		/// <summary>The camera 3D lines are drawn with.</summary>
		public static Camera camera3D
		{
			get { return s_camera3D; }
		}

		public static void SetCamera3D(Camera camera)
		{
			s_camera3D = camera;
		}

		public void Draw3D()
		{
			drawnPoints3 = points3 != null ? new List<Vector3>(points3) : new List<Vector3>();
		}
	}
}
