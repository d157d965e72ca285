using UnityEngine;

/// <summary>
/// A toggle that can tie into the Graph/Dataseries classes and toggle drawing on/off
/// </summary>
public class GraphToggle : MonoBehaviour
{
    /// <summary>
    /// These are set only through SetData.
    /// </summary>
    Graph Graph { get; set; }
    Dataseries Dataseries { get; set; }
    public GraphRenderer Renderer { get; set; }

    public UIToggle toggle;
    public TooltipObject tooltip;

    /// <summary>
    /// Sets which graph and dataset this toggle is responsible for
    /// </summary>
    /// <param name="graph">The graph that contains the provided dataset</param>
    /// <param name="data">The dataset in <see cref="Graph"/></param>
    public void SetData(Graph graph, Dataseries data)
    {
        this.Graph = graph;
        this.Dataseries = data;
    }
}
