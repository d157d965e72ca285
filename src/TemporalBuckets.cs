using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Sums values over time in buckets: each bucket takes bucketLength values (e.g. the turns of a
/// week), and only the newest bucketCount buckets are kept. Saved with the game through
/// GameSerializer, as Serialize's string.
/// </summary>
public class TemporalBuckets
{
	private int bucketCount;

	private int bucketLength;

	/// <summary>How many values the newest bucket holds so far.</summary>
	private int counter;

	/// <summary>Oldest first; the last entry is the bucket being filled.</summary>
	private List<float> buckets = new List<float>();

	private TemporalBuckets()
	{
	}

	public TemporalBuckets(int bucketCount, int bucketLength)
	{
		this.bucketCount = System.Math.Max(1, bucketCount);
		this.bucketLength = System.Math.Max(1, bucketLength);
	}

	/// <summary>
	/// Adds a value to the newest bucket, starting a new bucket (and dropping the oldest beyond
	/// bucketCount) once the newest has bucketLength values.
	/// </summary>
	public void Add(float value)
	{
		if (buckets.Count == 0 || counter >= bucketLength)
		{
			buckets.Add(0f);
			counter = 0;
			if (buckets.Count > bucketCount)
			{
				buckets.RemoveAt(0);
			}
		}
		buckets[buckets.Count - 1] += value;
		counter++;
	}

	/// <summary>The number of buckets kept.</summary>
	public int Count()
	{
		return buckets.Count;
	}

	/// <summary>A bucket's sum; offset 0 is the newest bucket. Out of range gives 0.</summary>
	public float Get(int offset)
	{
		int index = buckets.Count - 1 - offset;
		if (offset < 0 || index < 0)
		{
			return 0f;
		}
		return buckets[index];
	}

	/// <summary>
	/// Format: bucketCount|bucketLength|counter|sums oldest first, separated by ':'. Numbers are
	/// written in the invariant culture.
	/// </summary>
	public string Serialize()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(bucketCount.ToString(CultureInfo.InvariantCulture)).Append("|");
		builder.Append(bucketLength.ToString(CultureInfo.InvariantCulture)).Append("|");
		builder.Append(counter.ToString(CultureInfo.InvariantCulture)).Append("|");
		for (int i = 0; i < buckets.Count; i++)
		{
			if (i > 0)
			{
				builder.Append(":");
			}
			builder.Append(buckets[i].ToString("R", CultureInfo.InvariantCulture));
		}
		return builder.ToString();
	}

	public static TemporalBuckets Deserialize(string str)
	{
		string[] parts = str.Split('|');
		TemporalBuckets result = new TemporalBuckets();
		result.bucketCount = int.Parse(parts[0], CultureInfo.InvariantCulture);
		result.bucketLength = int.Parse(parts[1], CultureInfo.InvariantCulture);
		result.counter = int.Parse(parts[2], CultureInfo.InvariantCulture);
		if (parts.Length > 3)
		{
			string[] sums = parts[3].Split(':');
			for (int i = 0; i < sums.Length; i++)
			{
				if (!string.IsNullOrEmpty(sums[i]))
				{
					result.buckets.Add(float.Parse(sums[i], CultureInfo.InvariantCulture));
				}
			}
		}
		return result;
	}
}
