using Vectrosity;
using GraphSpline;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// A graph that contains any number of datasets and draws a vector line for each. Lines are smoothed before drawing.
/// </summary>
public class LineGraph : Graph
{
    [Tooltip("The number of datapoints to use when drawing this line.")]
    public int datapoints = 64;
    private Dictionary<Dataseries, GraphLine> lines = new Dictionary<Dataseries, GraphLine>();      // Stores for each dataset, the vector graph line.

    public Material lineMaterial;       // The material to use for each vector line, in combination with <see cref="lineType">LineType</see>
    public LineRenderer linePrefab;     // The prefab that contains material, line type, etc. Ignored if Prefab is set
    [Range(1, 5)]
    public float lineWidth;             // Width of each line
    public LineType lineType;           // Type of line to use for each graph

    /// <summary>
    /// A value set here is used for one Refresh only, because Refresh sets it back to null
    /// afterwards.
    /// </summary>
    public Dataseries.DataRange yRange; // Can be manually set to override the automatically calculate Y range.

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Add a dataset to this graph. See <see cref="Graph.AddDataset(string, Color)">AddDataset</see>
    /// </summary>
    /// <param name="name">Name and reference for this dataset</param>
    /// <param name="color">The colour to draw graph lines with</param>
    /// <returns>The created dataset</returns>
    public override Dataseries AddDataset(string name, Color color)
    {
        var dataset = base.AddDataset(name, color);

        lines[dataset] = new GraphLine(this, name, dataset);

        return dataset;
    }

    /// <summary>
    /// Recalculates Y Range over contained datasets if <see cref="yRange">yRange</see> is null, then redraws all lines.
    /// </summary>
    /// <returns>If all lines were successfully drawn. Any invalid dataset inhibits this graph's drawing.</returns>
    public override bool Refresh()
    {
        var complete = false;

        // The Active state of each line is recomputed only when no range has been supplied. With a
        // manual range, the previous Active flags are kept.
        if (yRange == null)
        {
            yRange = new Dataseries.DataRange();

            foreach (var kv in lines)
            {
                kv.Value.Active = !hidden.Contains(kv.Key);

                if (kv.Value.Active)
                {
                    yRange.Include(kv.Value.Dataset.YRange);
                }
            }
        }

        foreach (var kv in lines)
        {
            if (kv.Value.Active)
            {
                // complete is true if at least one line redraws. The OR order makes sure Redraw
                // still runs on every line.
                complete = kv.Value.Redraw(yRange, datapoints) || complete;
            }
        }

        yRange = null;

        return complete;
    }

    /// <summary>
    /// Class to contain non-Mono information for each dataset line.
    /// </summary>
    public class GraphLine
    {
        public bool Active
        {
            get
            {
                return Line.active;
            }
            set
            {
                this.Line.active = value;
            }
        }
        public LineGraph Graph { get; set; }        // Reference to the parent graph
        public Dataseries Dataset { get; set; }     // Reference to the attached dataset
        public VectorLine Line { get; set; }        // Where the VectorLine is stored

        /// <summary>
        /// Creates an empty Vector Line and positions it, ready to start drawing.
        /// </summary>
        /// <param name="graph">The graph that the line is drawn in</param>
        /// <param name="name">The name of the dataset</param>
        /// <param name="dataset">The dataset to attach this line to</param>
        public GraphLine(LineGraph graph, string name, Dataseries dataset)
        {
            this.Graph = graph;
            // The two zero points give Vectrosity a valid empty line. The width is scaled by the
            // screen width.
            this.Line = new VectorLine($"{name}_Line", new List<Vector3>() { Vector3.zero, Vector3.zero }, graph.lineWidth * Screen.width * 0.5f);
            Line.color = dataset.Colour;
            Line.material = graph.lineMaterial;
            Line.layer = graph.gameObject.layer;
            Line.active = true;

            UpdateParent();

            Dataset = dataset;
        }

        /// <summary>
        /// Parents the line to the provided graph and sets appropriate position values.
        /// </summary>
        private void UpdateParent()
        {
            if (Line != null)
            {
                Line.rectTransform.SetParent(Graph.transform);
                Line.rectTransform.localPosition = Vector3.zero;
                Line.rectTransform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Populates a graph with the datapoints of its dataset, using a smoothing algorithm to improve lines.
        /// </summary>
        /// <param name="yRange">The minimum and maximum Y values</param>
        /// <param name="datapoints">The number of datapoints to use for this line</param>
        /// <returns>Returns if the redraw was successful or not</returns>
        public bool Redraw(Dataseries.DataRange yRange, int datapoints)
        {
            if (Line != null && Dataset.YData != null && Dataset.YData.Length >= 2)
            {
                var top_line = new Vector3[Dataset.XData.Length];
                // Points are spaced evenly across 0 to 1 by index. The XData values set only how
                // many points there are.
                float interval = (1f / (Dataset.XData.Length- 1));

                for (int i = 0; i < Dataset.YData.Length; i++)
                {
                    // Y is shifted by the minimum and divided by the range, so the range spans the
                    // graph's height. A range of zero gives infinity or NaN here.
                    top_line[i] = new Vector3(i * interval, (Dataset.YData[i] - yRange.minimum) / (yRange.Range));
                }

                var points = SmoothLine(top_line, datapoints);

                // scale the generated points to accommodate scaling
                for(int i = 0; i < points.Length; i++)
                {
                    points[i] = Vector3.Scale(points[i], Graph.Scale);
                }

                Line.active = true;
                Line.points3 = points.ToList();
                Line.Draw3D();

                UpdateParent();

                return true;
            }
            else
            {
                // The line is collapsed to a single point at the origin instead of being
                // deactivated, so its Active state stays the same.
                Line.points3 = new List<Vector3>() { Vector3.zero, Vector3.zero };
                Line.Draw3D();

                UpdateParent();

                return false;
            }
        }

        /// <summary>
        /// Smooths the provided line using CubicSpline to fit geometric points
        /// </summary>
        /// <param name="points">The control points for the line</param>
        /// <param name="datapoints">The number of datapoints to aim for</param>
        public static Vector3[] SmoothLine(Vector3[] points, int datapoints)
        {
            var x_data = new float[points.Length];
            var ys_data = new float[points.Length];

            int i = 0;
            foreach (var p in points)
            {
                x_data[i] = p.x;
                ys_data[i] = p.y;

                i++;
            }

            CubicSpline.FitGeometric(x_data, ys_data, datapoints, out var xs, out var ys);

            var final = new Vector3[datapoints];
            // final is a new array of zeros, so max starts at 0, and x is never allowed to go
            // below earlier values.
            float max = final[0].x;

            for (int j = 0; j < final.Length; j++)
            {
                final[j].x = max = Mathf.Max(xs[j], max);
                // Y is clamped to 0 to 1, so values above the range are cut off at the top of the
                // graph.
                final[j].y = Mathf.Clamp01(ys[j]);
            }

            return final;
        }
    }
}
