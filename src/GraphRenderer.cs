/*
 * Hosts named graph views for disease data. AddGraph instantiates a prefab beside the anchor,
 * stores it in Graphs and can register coloured datasets. UpdateGraph pushes values to a stored
 * graph, and SetGraphVisible toggles one. RefreshData passes the labels, the insufficient-data
 * object and this renderer to a caller-supplied module that does the per-disease work. ResetGraphs
 * destroys every stored graph.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphRenderer : MonoBehaviour
{
	/// <summary>
	/// This is the module RefreshData calls; it receives this renderer's label lists and
	/// insufficient-data object to fill in.
	/// </summary>
	public delegate void UpdateGraphRenderer(List<Disease> disease, GameObject insufficientData, List<UILabel> xAxisLabels, List<UILabel> fixedXAxisLabels, GraphRenderer context);

	[Header("UI Elements")]
	[SerializeField]
	protected UILabel xLabel;

	[SerializeField]
	protected UILabel yLabel;

	[Tooltip("GameObject positioned at the bottom left of the graph draw area with scale equal to the graph draw size.")]
	[SerializeField]
	protected Transform graphAnchor;

	[SerializeField]
	protected UIDraggablePanel togglesPanel;

	[Tooltip("GameObject to show if there isn't enough data to draw any graphs.")]
	[SerializeField]
	protected GameObject insufficientData;

	[Header("Axis Labels")]
	[SerializeField]
	protected List<UILabel> fixedXAxisLabels;

	[Tooltip("If a population is non-zero, the graph will show at least this percent so that they are visible.")]
	[Range(0f, 1f)]
	[SerializeField]
	protected float minimumNonzeroPercent = 0.5f;

	private List<UILabel> xAxisLabels = new List<UILabel>();

	[Header("Graph Prefabs")]
	public AreaGraph areaGraphPrefab;

	public LineGraph lineGraphPrefab;

	public GraphToggleSet togglesetPrefab;

	public GraphToggle togglePrefab;

	public Dictionary<string, Graph> Graphs { get; private set; }

	/// <summary>
	/// Graphs is created in the constructor, so it exists before Awake or Start runs.
	/// </summary>
	public GraphRenderer()
	{
		Graphs = new Dictionary<string, Graph>();
	}

	public void ResetGraphs()
	{
		// Object.Destroy takes effect at the end of the frame, while the dictionary is cleared
		// straight away.
		foreach (KeyValuePair<string, Graph> graph in Graphs)
		{
			Object.Destroy(graph.Value.gameObject);
		}
		Graphs.Clear();
	}

	public void Start()
	{
		// Vectrosity lines are drawn with the NGUI camera.
		Vectrosity.VectorLine.SetCamera3D(CUIManager.instance.NGUICamera);
	}

	public void SetGraphVisible(string name, bool active)
	{
		if (Graphs.ContainsKey(name))
		{
			Graphs[name].gameObject.SetActive(active);
		}
	}

	public Graph AddGraph(string name, Graph prefab)
	{
		Graph graph = Object.Instantiate(prefab);
		graph.gameObject.name = name;
		graph.gameObject.layer = base.gameObject.layer;
		graph.transform.parent = graphAnchor.parent;
		// Depth offset: a non-area graph added while three graphs exist gets 13, and area graphs
		// always get 0.5. The offset is subtracted on z.
		float num = Graphs.Count + 10;
		if (graph is AreaGraph)
		{
			num = 0.5f;
		}
		graph.transform.localPosition = new Vector3(graphAnchor.localPosition.x, graphAnchor.localPosition.y, graphAnchor.localRotation.z - num);
		graph.transform.localScale = Vector3.one;
		// Draw size comes from the anchor's scale, per its tooltip.
		graph.Scale = graphAnchor.localScale;
		if (graph is LineGraph)
		{
			graph.transform.localScale = new Vector3(1f, 0.997f, 1f);
		}
		// A name already in use has its entry replaced.
		Graphs[name] = graph;
		return graph;
	}

	public Graph AddGraph(string name, Graph prefab, Dictionary<string, Color> datasets, Vector2 manualScale)
	{
		Graph graph = AddGraph(name, prefab);
		graph.ManualAxisScale = manualScale;
		foreach (KeyValuePair<string, Color> dataset in datasets)
		{
			graph.AddDataset(dataset.Key, dataset.Value);
		}
		return graph;
	}

	public Graph AddGraph(string name, Graph prefab, Dictionary<string, Color> datasets)
	{
		Graph graph = AddGraph(name, prefab);
		foreach (KeyValuePair<string, Color> dataset in datasets)
		{
			graph.AddDataset(dataset.Key, dataset.Value);
		}
		return graph;
	}

	public void UpdateGraph(string name, float[] scale, Dictionary<string, float[]> data)
	{
		// Unlike SetGraphVisible, an unknown name throws KeyNotFoundException here.
		Graphs[name].UpdateDatasets(scale, data);
	}

	public void RefreshData(List<Disease> disease, UpdateGraphRenderer module)
	{
		module(disease, insufficientData, xAxisLabels, fixedXAxisLabels, this);
	}

	public void SetLabels(string xstr, string ystr)
	{
		xLabel.text = xstr;
		yLabel.text = ystr;
	}
}
