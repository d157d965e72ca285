using Vectrosity;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// A graph that displays each dataset as a layer that accumulates until reaching 1. Each layer's height corresponds
/// to the given datapoint, meaning that it can be used to show the change of percentages over time. It is resized to a
/// 1x1 square, and is centered on the GameObject. If you want to apply transformations, they should be applied in the
/// parent.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class AreaGraph : Graph
{
    [Tooltip("The prefab material to draw each area of the graph with, should respect .color changes.")]
    public Material baseMaterial;
    [Tooltip("The prefab material to draw each area of the graph with, should respect .color changes.")]
    public Material material;
    [Tooltip("The number of datapoints to use for the graph.")]
    public int datapoints = 64;

    public override bool Refresh()
    {
        return RegenerateMesh();
    }

    public override void SetDatasetHidden(string name, bool hide)
    {
        throw new NotImplementedException("Hiding datasets for AreaGraphs is not implemented.");
    }

    /// <summary>
    /// Regenerates the mesh from the datasets. Note: This is an expensive task, should only be used when actively
    /// changing something like the number of datasets or the colours. Points will move according to <see cref="UpdateDatasets">UpdateDatasets</see>
    /// </summary>
    private bool RegenerateMesh()
    {
        // Both components are guaranteed by the RequireComponent attributes, so neither lookup can
        // come back null here.
        var renderer = GetComponent<MeshRenderer>();
        var filter = GetComponent<MeshFilter>();

        // preprocessing
        foreach(var dataset in datasets)
        {
            // A single point gives no segment to draw, so the mesh is not rebuilt; the renderer is
            // hidden and false is returned before any dataset has been smoothed.
            if(dataset.YData.Length < 2)
            {
                renderer.enabled = false;
                Debug.LogError($"{name} renderer disabled due to dataset ydata being less than 2 long");

                return false;
            }

            // Smoothing replaces XData and YData in place, so every later step sees exactly
            // datapoints entries per dataset.
            dataset.Smooth(datapoints);
        }

        renderer.enabled = true;

        // collect parameters for our mesh
        int layers = datasets.Count;
        // Every layer is indexed with the first dataset's length, so all datasets must be smoothed
        // to the same number of points.
        int datasets_count = datasets[0].YData.Length;

        // create the mesh, clears any previous information
        filter.mesh = filter.mesh ?? new Mesh();
        filter.mesh.name = $"AreaGraph generated mesh";
        filter.mesh.Clear();
        // Each dataset gets its own submesh so that it can take its own material and colour.
        filter.mesh.subMeshCount = layers;

        Sides(out var vertices, out var texcoords);

        // One row of vertices per boundary: the base, one between each pair of layers, and the
        // top. Three datasets of 64 points give 4 * 64 = 256 vertices.
        var total_vertices = new Vector3[(layers + 1) * datasets_count];
        var total_texcoords = new Vector2[(layers + 1) * datasets_count];
        int offset = 0;

        for (int v = 0; v < layers + 1; v++)
        {
            for (int i = 0; i < datasets_count; i++)
            {
                total_vertices[offset + i] = Vector3.Scale(vertices[v][i], Scale);
                total_texcoords[offset + i] = texcoords[v][i];
            }

            offset += datasets_count;
        }

        filter.mesh.vertices = total_vertices;
        filter.mesh.uv = total_texcoords;

        for (int i = 0; i < layers; i++)
        {
            // Each gap between neighbouring points is a quad of two triangles. 64 points give 63
            // quads, so 378 indices.
            var indices = new int[(datasets_count - 1) * 2 * 3];
            for (int j = 0; j < (datasets_count - 1); j++)
            {
                // index_0 is on the lower boundary of layer i and index_1 is the matching point on
                // the boundary above it.
                int index_0 = j + (i * datasets_count);
                int index_1 = j + ((i + 1) * datasets_count);

                /// Side 1
                indices[j * 2 * 3 + 2] = index_0;
                indices[j * 2 * 3 + 1] = index_0 + 1;
                // The indices are written last to first so that the triangles keep the same
                // winding order as the second triangle of the quad.
                indices[j * 2 * 3 + 0] = index_1;

                indices[j * 2 * 3 + 3 + 2] = index_0 + 1;
                indices[j * 2 * 3 + 3 + 1] = index_1 + 1;
                indices[j * 2 * 3 + 3 + 0] = index_1;
            }

            filter.mesh.SetIndices(indices, MeshTopology.Triangles, i);
        }

        filter.mesh.RecalculateNormals();
        filter.mesh.RecalculateBounds();

        var materials = new Material[datasets.Count];
        for(int i = 0; i < materials.Length; i++)
        {
            // hardcoded settings for the final layer
            if (i == materials.Length - 1 && baseMaterial != null)
            {
                // Each layer gets its own copy of the material so that setting the colour does not
                // change the shared asset.
                materials[i] = new Material(baseMaterial);
            }
            else
            {
                materials[i] = new Material(material);
            }

            materials[i].color = datasets[i].Colour;
        }

        renderer.materials = materials;

        return true;
    }

    /// <summary>
    /// Figures out the heights at each datapoint and generates an array of vertices and texture coordinates.
    /// </summary>
    /// <param name="vertices">Vertex positions, accounts for heights</param>
    /// <param name="texcoords">The 2d texture coordinates that go with each vertex</param>
    private void Sides(out List<Vector3[]> vertices, out List<Vector2[]> texcoords)
    {
        int layers = datasets.Count;
        int datapoints = datasets[0].YData.Length;
        float interval = 1f; // normalised width

        // A single point would make this a division by zero, so the interval stays at 1.
        if(datapoints > 1)
        {
            interval /= (datapoints - 1);
        }

        Heights(out var heights, out var totals);

        vertices = new List<Vector3[]>();
        texcoords = new List<Vector2[]>();

        var base_vertices = new Vector3[datapoints];
        var topmost_vertices = new Vector3[datapoints];
        var base_texcoord = new Vector2[datapoints];
        var topmost_texcoord = new Vector2[datapoints];

        // base and topmost vertices follow the edge of the graph
        for (int i = 0; i < datapoints; i++)
        {
            base_vertices[i].x = base_texcoord[i].x = i * interval;
            base_vertices[i].y = base_texcoord[i].y = 0f;

            topmost_vertices[i].x = topmost_texcoord[i].x = i * interval;
            topmost_vertices[i].y = topmost_texcoord[i].y = 1f;
        }

        // base side
        vertices.Add(base_vertices);
        texcoords.Add(base_texcoord);

        // mid sides
        for (int j = 0; j < layers - 1; j++)
        {
            var vertex_line = new Vector3[datapoints];
            var texcoord_line = new Vector2[datapoints];

            for (int i = 0; i < datapoints; i++)
            {
                vertex_line[i].x = texcoord_line[i].x = i * interval;
                vertex_line[i].y = texcoord_line[i].y = heights[j, i];
            }

            vertices.Add(vertex_line);
            texcoords.Add(texcoord_line);
        }

        // topmost side
        vertices.Add(topmost_vertices);
        texcoords.Add(topmost_texcoord);
    }

    /// <summary>
    /// Calculates the heights from a list of datasets and stores them in an array.
    /// </summary>
    /// <param name="heights">Where the heights will be stored</param>
    private void Heights(out float[,] heights, out float[] totals)
    {
        int layers = datasets.Count;
        int datapoints = datasets[0].YData.Length;

        // This sums only the visible datasets at each point, so the visible layers fill the full
        // height between them.
        totals = new float[datapoints];

        foreach(var dataset in datasets)
        {
            if (!hidden.Contains(dataset))
            {
                for (int i = 0; i < datapoints; i++)
                {
                    totals[i] += dataset.YData[i];
                }
            }
        }

        heights = new float[layers, datapoints];

        for (int d = 0; d < datapoints; d++)
        {
            float total = 0;
            for (int l = 0; l < layers; l++)
            {
                if (!hidden.Contains(datasets[l]))
                {
                    // Each visible layer adds its share of that point's total. Values 1, 1 and 2
                    // give the boundaries 0.25, 0.5 and 1. A total of zero gives NaN heights.
                    // Hidden layers keep a height of 0.
                    total += datasets[l].YData[d] / totals[d];
                    heights[l, d] = total;
                }
            }
        }
    }
}
