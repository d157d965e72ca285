// Stand-in for the spline plug-in's (SplineDLL) core components: Spline, SplineNode and SplineSegment.
using System.Collections.Generic;
using SplineDLL;
using UnityEngine;

/// <summary>
/// A smooth curve (Hermite, through every node) along its SplineNodes. The node list is splineNodesArray;
/// while it is empty the spline uses the SplineNode components of its children. Parameters run from 0 at
/// the first node to 1 at the last, spread by length.
/// </summary>
public partial class Spline : MonoBehaviour
{
	private const int SamplesPerSegment = 16;

	public List<SplineNode> splineNodesArray = new List<SplineNode>();
	public bool autoClose;

	private readonly HermiteInterpolator m_Interpolator = new HermiteInterpolator();

	private List<SplineNode> Nodes
	{
		get
		{
			if (splineNodesArray.Count == 0)
			{
				splineNodesArray.AddRange(GetComponentsInChildren<SplineNode>());
			}
			splineNodesArray.RemoveAll(node => node == null);
			return splineNodesArray;
		}
	}

	public SplineNode[] SplineNodes
	{
		get { return Nodes.ToArray(); }
	}

	/// <summary>The nodes that start and end segments, in order; a closed spline ends at its first node again.</summary>
	public List<SplineNode> SegmentNodes
	{
		get
		{
			List<SplineNode> nodes = new List<SplineNode>(Nodes);
			if (autoClose && nodes.Count > 1)
			{
				nodes.Add(nodes[0]);
			}
			return nodes;
		}
	}

	public float Length
	{
		get
		{
			float length = 0f;
			foreach (float segment in SegmentLengths(Positions()))
			{
				length += segment;
			}
			return length;
		}
	}

	private Vector3[] Positions()
	{
		List<SplineNode> nodes = Nodes;
		Vector3[] positions = new Vector3[nodes.Count];
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i] = nodes[i].transform.position;
		}
		return positions;
	}

	private int SegmentCount(Vector3[] positions)
	{
		return positions.Length < 2 ? 0 : (autoClose ? positions.Length : positions.Length - 1);
	}

	/// <summary>For each segment, the length from its start to each of its samples.</summary>
	private float[][] LengthTable(Vector3[] positions)
	{
		float[][] table = new float[SegmentCount(positions)][];
		for (int s = 0; s < table.Length; s++)
		{
			table[s] = new float[SamplesPerSegment + 1];
			Vector3 previous = positions[s];
			for (int i = 1; i <= SamplesPerSegment; i++)
			{
				Vector3 next = m_Interpolator.InterpolateVector((float)i / SamplesPerSegment, s, autoClose, positions, 0);
				table[s][i] = table[s][i - 1] + Vector3.Distance(previous, next);
				previous = next;
			}
		}
		return table;
	}

	private float[] SegmentLengths(Vector3[] positions)
	{
		float[][] table = LengthTable(positions);
		float[] lengths = new float[table.Length];
		for (int s = 0; s < table.Length; s++)
		{
			lengths[s] = table[s][SamplesPerSegment];
		}
		return lengths;
	}

	/// <summary>Finds the segment holding param and the parameter inside it that lies at the same share of the length.</summary>
	private int Locate(float param, Vector3[] positions, out float localT)
	{
		float[][] table = LengthTable(positions);
		localT = 0f;
		if (table.Length == 0)
		{
			return -1;
		}
		float total = 0f;
		foreach (float[] lengths in table)
		{
			total += lengths[SamplesPerSegment];
		}
		float distance = Mathf.Clamp01(param) * total;
		int segment = 0;
		while (segment < table.Length - 1 && distance > table[segment][SamplesPerSegment])
		{
			distance -= table[segment][SamplesPerSegment];
			segment++;
		}
		float[] samples = table[segment];
		for (int i = 1; i <= SamplesPerSegment; i++)
		{
			if (distance <= samples[i] || i == SamplesPerSegment)
			{
				float span = samples[i] - samples[i - 1];
				float within = span > 0f ? Mathf.Clamp01((distance - samples[i - 1]) / span) : 0f;
				localT = (i - 1 + within) / SamplesPerSegment;
				break;
			}
		}
		return segment;
	}

	private Vector3 Evaluate(float param, int derivative)
	{
		Vector3[] positions = Positions();
		float localT;
		int segment = Locate(param, positions, out localT);
		if (segment < 0)
		{
			return derivative == 0 ? (positions.Length > 0 ? positions[0] : transform.position) : Vector3.zero;
		}
		return m_Interpolator.InterpolateVector(localT, segment, autoClose, positions, derivative);
	}

	public Vector3 GetPositionOnSpline(float param)
	{
		return Evaluate(param, 0);
	}

	public Vector3 GetTangentToSpline(float param)
	{
		return Evaluate(param, 1).normalized;
	}

	public Quaternion GetOrientationOnSpline(float param)
	{
		Vector3 tangent = GetTangentToSpline(param);
		return tangent == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(tangent, Vector3.up);
	}

	/// <summary>Parameter of the point closest to point: a coarse search, then iterations halvings around the best sample.</summary>
	public float GetClosestPointParam(Vector3 point, int iterations)
	{
		int samples = Mathf.Max(1, SegmentCount(Positions())) * SamplesPerSegment;
		float step = 1f / samples;
		float best = 0f;
		float bestDistance = float.MaxValue;
		for (int i = 0; i <= samples; i++)
		{
			float distance = (GetPositionOnSpline(i * step) - point).sqrMagnitude;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				best = i * step;
			}
		}
		for (int n = 0; n < iterations; n++)
		{
			step *= 0.5f;
			foreach (float candidate in new float[] { best - step, best + step })
			{
				float t = Mathf.Clamp01(candidate);
				float distance = (GetPositionOnSpline(t) - point).sqrMagnitude;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = t;
				}
			}
		}
		return best;
	}

	/// <summary>The segment holding param, or null when the spline has fewer than two nodes.</summary>
	public SplineSegment GetSplineSegment(float param)
	{
		Vector3[] positions = Positions();
		float localT;
		int segment = Locate(param, positions, out localT);
		if (segment < 0)
		{
			return null;
		}
		List<SplineNode> nodes = SegmentNodes;
		return new SplineSegment(this, nodes[segment], nodes[segment + 1], SegmentLengths(positions)[segment]);
	}

	/// <summary>Adds a node (a new child object) at the end, placed on the last node.</summary>
	public SplineNode AddSplineNode()
	{
		List<SplineNode> nodes = Nodes;
		GameObject nodeObject = new GameObject("SplineNode");
		nodeObject.transform.SetParent(transform);
		nodeObject.transform.position = nodes.Count > 0 ? nodes[nodes.Count - 1].transform.position : transform.position;
		SplineNode node = nodeObject.AddComponent<SplineNode>();
		nodes.Add(node);
		return node;
	}

	public void RemoveSplineNode(SplineNode node)
	{
		if (Nodes.Remove(node))
		{
			Destroy(node.gameObject);
		}
	}
}

/// <summary>A point the spline passes through; its position is its transform's.</summary>
public partial class SplineNode : MonoBehaviour
{
	public Vector3 Position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}
}

/// <summary>The part of a spline between two consecutive nodes.</summary>
public partial class SplineSegment
{
	public Spline ParentSpline { get; private set; }
	public SplineNode StartNode { get; private set; }
	public SplineNode EndNode { get; private set; }
	public float Length { get; private set; }

	public SplineSegment(Spline parentSpline, SplineNode startNode, SplineNode endNode, float length)
	{
		ParentSpline = parentSpline;
		StartNode = startNode;
		EndNode = endNode;
		Length = length;
	}
}
