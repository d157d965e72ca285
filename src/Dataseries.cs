using System;
using UnityEngine;
using GraphSpline;
using System.Linq;

/// <summary>
/// A list of datapoints and information regarding them, including how to draw the graph nodes.
/// </summary>
public class Dataseries
{
    public string Name { get; set; }            // Name for the dataset
    public Color Colour { get; set; }           // A color to draw this dataset in
    public float[] XData { get; set; }          // The scale for the graph, increasing X

    private float[] yData;

    /// <summary>
    /// Data points corresponding to the XData, will automatically calculate <see cref="YRange">YRange</see>
    /// </summary>
    public float[] YData
    {
        get
        {
            return yData;
        }

        set
        {
            // YRange is recomputed on every assignment, so changing the array's contents in place
            // does not update it.
            yData = value;

            // A manual scale takes priority over the data, with x as the minimum and y as the
            // maximum.
            if (ManualAxisScale != null)
            {
                YRange = new DataRange(ManualAxisScale.Value.x, ManualAxisScale.Value.y);
            }
            else
            {
                YRange = new DataRange(yData);
            }
        }
    }

    public DataRange YRange { get; set; }       // The range of min/max Y values, calculated from <see cref="YData"/>

    public Vector2? ManualAxisScale;            // When provided, calculations for <see cref="YRange"/> will use this range regardless.

    /// <summary>
    /// Constructor, sets <see cref="YRange">YRange</see> so it doesn't need checking for null every frame.
    /// </summary>
    public Dataseries()
    {
        // An empty range starts as +inf and -inf, so the first Include sets both ends.
        YRange = new DataRange();
    }

    /// <summary>
    /// Fits a smooth line along the datapoints, and sets X and Y data to the new points. This can be expensive.
    /// </summary>
    /// <param name="datapoints">The number of datapoints to generate for the new line</param>
    public void Smooth(int datapoints)
    {
        // The data is copied into new arrays because YData and XData are reassigned at the end,
        // which also recomputes YRange.
        var x = new float[YData.Length];
        var ys = new float[YData.Length];

        for (int i = 0; i < YData.Length; i++)
        {
            // XData must be at least as long as YData, or this index goes out of range.
            x[i] = XData[i];
            ys[i] = YData[i];
        }

        CubicSpline.FitGeometric(x, ys, datapoints, out var xs, out var points);

        // just make sure everything is in order
        var new_ys = new float[points.Length];
        var new_xs = new float[xs.Length];
        var prev = 0f;

        for (int i = 0; i < points.Length; i++)
        {
            // X is kept in order and within 1. Any spline overshoot below the previous x is raised
            // up to it, so x never decreases.
            new_xs[i] = Mathf.Clamp(xs[i], prev, 1);
            // Y is clamped to 0 to 1, so the smoothed data must already be normalised into that
            // range.
            new_ys[i] = Mathf.Clamp01(points[i]);

            prev = new_xs[i];
        }

        XData = new_xs;
        YData = new_ys;
    }

    /// <summary>
    /// Represents a range between two values.
    /// </summary>
    public class DataRange
    {
        public float Range
        {
            get
            {
                return maximum - minimum;
            }
        }

        public float minimum;
        public float maximum;

        public DataRange()
        {
            this.minimum = Mathf.Infinity;
            this.maximum = -Mathf.Infinity;
        }

        public DataRange(float min, float max)
        {
            this.minimum = min;
            this.maximum = max;
        }

        /// <summary>
        /// This starts from 0 to 0, so the range always holds zero, the bottom of the line graph
        /// for data that is not negative; empty data gives a Range of 0.
        /// </summary>
        public DataRange(float[] data)
        {
            foreach (var d in data)
            {
                Include(d);
            }
        }

        public void Include(float value)
        {
            minimum = Mathf.Min(minimum, value);
            maximum = Mathf.Max(maximum, value);
        }

        public void Include(DataRange range)
        {
            this.minimum = Mathf.Min(minimum, range.minimum);
            this.maximum = Mathf.Max(maximum, range.maximum);
        }
    }
}
