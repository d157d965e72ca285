using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Base class for a graph, a GameObject that draws and contains datasets.
/// For internal use, looks for ManualAxisScale to make all datasets have a manual Y scale during drawing, unless overridden.
/// </summary>
public abstract class Graph : MonoBehaviour
{
    /// <summary>
    /// This is copied into each dataset only when the dataset is added. Changing it later does not
    /// affect existing datasets.
    /// </summary>
    public Vector2? ManualAxisScale; // Used by some graphs, but this is easier since it's in the base. If null, do nothing
    public Vector3 Scale { get; set; }          // The scale applied to the drawn points
    /// <summary>
    /// This is set from the result of Refresh after every update or change to hidden datasets.
    /// </summary>
    public bool Valid { get; set; }             // Set to false whenever updated to trigger a redraw in GraphRenderer
    protected List<Dataseries> datasets = new List<Dataseries>(); // All added datasets. Do not modify this, use the methods below instead
    protected HashSet<Dataseries> hidden = new HashSet<Dataseries>(); // Datasets that are currently hidden

    /// <summary>
    /// Searches for datasets by name
    /// </summary>
    public Dictionary<string, Dataseries> Datasets = new Dictionary<string, Dataseries>();

    /// <summary>
    /// Clears the datasets of the graph. Do not call directly, use <see cref="GraphRenderer.ClearAllGraphs">GraphRenderer.ClearAllGraphs</see>.
    /// </summary>
    public virtual void Clear()
    {
        // This empties only the ordered list. The Datasets lookup and the hidden set keep their
        // entries.
        datasets.Clear();
    }

    /// <summary>
    /// Adds a new dataset to the graph. Dataset is empty and needs populating via <see cref="UpdateDatasets(float[], Dictionary{string, float[]})">UpdateDatasets</see>.
    /// </summary>
    /// <param name="name">The name of the dataset, for later reference</param>
    /// <param name="colour">The colour to draw the data with</param>
    public virtual Dataseries AddDataset(string name, Color colour)
    {
        var dataset = new Dataseries()
        {
            Name = name,
            Colour = colour,
        };

        datasets.Add(dataset);

        // This is set after the dataset is created, so any YData assigned later uses the manual
        // range.
        dataset.ManualAxisScale = this.ManualAxisScale;
        // A repeated name replaces the lookup entry, but the earlier dataset stays in the list and
        // is still drawn.
        Datasets[name] = dataset;

        return dataset;
    }

    /// <summary>
    /// Bulk updates the provided datasets, only for ones contained within this graph
    /// </summary>
    /// <param name="scale">XData values, shared across all datasets</param>
    /// <param name="data">YData values, in lists corresponding to the XData</param>
    public virtual void UpdateDatasets(float[] scale, Dictionary<string, float[]> data)
    {
        foreach (var d in data)
        {
            // An unknown name stops the whole update. Any earlier entries in this call are already
            // applied, and Refresh is not run.
            if (!Datasets.ContainsKey(d.Key))
            {
                Debug.LogError($"Unable to find dataset for name '{d.Key}'");

                return;
            }

            // The same scale array is shared by every dataset in the call, not copied.
            Datasets[d.Key].XData = scale;
            Datasets[d.Key].YData = d.Value;
        }

        Valid = Refresh();
    }

    /// <summary>
    /// Hides the dataset by name. The drawing code must check for this, and nothing is done inbetween dataset updates.
    /// </summary>
    /// <param name="name">The name of the dataset to hide</param>
    /// <param name="hide">True for hide, False for show</param>
    public virtual void SetDatasetHidden(string name, bool hide)
    {
        if(!Datasets.ContainsKey(name))
        {
            Debug.LogError($"Unable to find dataset for name '{name}'");

            return;
        }

        var dataset = Datasets[name];

        if (hide)
        {
            hidden.Add(dataset);
        }
        else
        {
            hidden.Remove(dataset);
        }

        Valid = Refresh();
    }

    /// <summary>
    /// Called when datasets are changed in some way via Update or Set Dataset Hidden.
    /// </summary>
    /// <returns>True when drawing was successful, false when not</returns>
    public abstract bool Refresh();
}
