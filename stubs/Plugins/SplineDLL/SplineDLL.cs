// Stand-in for the spline plug-in's (SplineDLL) helpers: interpolators, spline mesh and modifiers, branching splines.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SplineDLL
{
	public abstract partial class SplineInterpolator
	{
		/// <summary>
		/// Point (derivative 0) or derivative (1: tangent, 2: curvature) at t (0..1) of the segment that
		/// starts at nodes[index]; with autoClose the nodes form a loop.
		/// </summary>
		public abstract Vector3 InterpolateVector(float t, int index, bool autoClose, Vector3[] nodes, int derivative);
	}

	/// <summary>Cubic Hermite curve through every node, with tangents from the neighbouring nodes (Catmull-Rom).</summary>
	public partial class HermiteInterpolator : SplineInterpolator
	{
		public override Vector3 InterpolateVector(float t, int index, bool autoClose, Vector3[] nodes, int derivative)
		{
			if (nodes == null || nodes.Length == 0)
			{
				return Vector3.zero;
			}
			Vector3 p0 = Node(nodes, index - 1, autoClose);
			Vector3 p1 = Node(nodes, index, autoClose);
			Vector3 p2 = Node(nodes, index + 1, autoClose);
			Vector3 p3 = Node(nodes, index + 2, autoClose);
			Vector3 m1 = (p2 - p0) * 0.5f;
			Vector3 m2 = (p3 - p1) * 0.5f;

			float t2 = t * t;
			float t3 = t2 * t;
			float h00, h10, h01, h11;
			switch (derivative)
			{
				case 0:
					h00 = 2f * t3 - 3f * t2 + 1f; h10 = t3 - 2f * t2 + t; h01 = -2f * t3 + 3f * t2; h11 = t3 - t2;
					break;
				case 1:
					h00 = 6f * t2 - 6f * t; h10 = 3f * t2 - 4f * t + 1f; h01 = -6f * t2 + 6f * t; h11 = 3f * t2 - 2f * t;
					break;
				default:
					h00 = 12f * t - 6f; h10 = 6f * t - 4f; h01 = -12f * t + 6f; h11 = 6f * t - 2f;
					break;
			}
			return p1 * h00 + m1 * h10 + p2 * h01 + m2 * h11;
		}

		private static Vector3 Node(Vector3[] nodes, int i, bool autoClose)
		{
			int n = nodes.Length;
			if (autoClose)
			{
				return nodes[((i % n) + n) % n];
			}
			return nodes[Mathf.Clamp(i, 0, n - 1)];
		}
	}

	/// <summary>Mesh built along a spline; segmentCount is its level of detail.</summary>
	public partial class SplineMesh : MonoBehaviour
	{
		public Spline spline;
		public int segmentCount = 50;
	}

	/// <summary>Scales a spline mesh's cross-section along a sine wave.</summary>
	public partial class SplineSineScaleModifier : MonoBehaviour
	{
		public float offset;
		public float sinMultiplicator = 1f;
	}

	/// <summary>Twists a spline mesh along the spline.</summary>
	public partial class SplineTwistModifier : MonoBehaviour
	{
		public float twistOffset;
	}

	/// <summary>One spline travelled in one direction.</summary>
	public partial class BranchingSplinePath
	{
		public Spline spline;
		public bool forward = true;

		public BranchingSplinePath(Spline spline, bool forward)
		{
			this.spline = spline;
			this.forward = forward;
		}
	}

	/// <summary>Where a traveller is: a path and a parameter (0..1) along its spline.</summary>
	public partial class BranchingSplineParameter
	{
		public BranchingSplinePath path;
		public float parameter;
	}

	/// <summary>
	/// A network of splines joined where an end node of one lies on an end node of another. Advance moves
	/// along the current path; at a junction the controller picks the next path among those leaving it.
	/// </summary>
	public partial class BranchingSpline : MonoBehaviour
	{
		private const float JoinDistance = 0.01f;

		public List<Spline> splines = new List<Spline>();

		public void Advance(BranchingSplineParameter bParam, float distance, Func<BranchingSplineParameter, List<BranchingSplinePath>, BranchingSplinePath> junctionController)
		{
			if (bParam.path == null || bParam.path.spline == null)
			{
				if (splines.Count == 0)
				{
					return;
				}
				bParam.path = new BranchingSplinePath(splines[0], true);
				bParam.parameter = 0f;
			}
			float length = bParam.path.spline.Length;
			if (length <= 0f)
			{
				return;
			}
			float along = bParam.parameter + (bParam.path.forward ? distance : -distance) / length;
			if (along >= 0f && along <= 1f)
			{
				bParam.parameter = along;
				return;
			}
			bool atEnd = along > 1f;
			float leftOver = (atEnd ? along - 1f : -along) * length;
			bParam.parameter = atEnd ? 1f : 0f;
			Vector3 junction = bParam.path.spline.GetPositionOnSpline(bParam.parameter);
			List<BranchingSplinePath> paths = PathsLeaving(junction, bParam.path.spline);
			if (paths.Count == 0 || junctionController == null)
			{
				return;
			}
			BranchingSplinePath next = junctionController(bParam, paths);
			if (next == null || next.spline == null)
			{
				return;
			}
			// The chosen path leads away from the junction; moving by a negative distance needs it reversed.
			bParam.parameter = next.forward ? 0f : 1f;
			bParam.path = distance < 0f ? new BranchingSplinePath(next.spline, !next.forward) : next;
			Advance(bParam, distance < 0f ? -leftOver : leftOver, junctionController);
		}

		public Vector3 GetPosition(BranchingSplineParameter bParam)
		{
			if (bParam.path == null || bParam.path.spline == null)
			{
				return splines.Count > 0 ? splines[0].GetPositionOnSpline(0f) : transform.position;
			}
			return bParam.path.spline.GetPositionOnSpline(bParam.parameter);
		}

		private List<BranchingSplinePath> PathsLeaving(Vector3 junction, Spline current)
		{
			List<BranchingSplinePath> paths = new List<BranchingSplinePath>();
			foreach (Spline spline in splines)
			{
				if (spline == null || spline == current)
				{
					continue;
				}
				if (Vector3.Distance(spline.GetPositionOnSpline(0f), junction) <= JoinDistance)
				{
					paths.Add(new BranchingSplinePath(spline, true));
				}
				if (Vector3.Distance(spline.GetPositionOnSpline(1f), junction) <= JoinDistance)
				{
					paths.Add(new BranchingSplinePath(spline, false));
				}
			}
			return paths;
		}
	}
}
