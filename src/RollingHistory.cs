/*
 * Keeps the history of a float series for display. Raw values go into a CircularBuffer of length
 * size, and every averageRange pushes, once the buffer is nearly full, the newest values are
 * averaged into storage, a ring of at most maxCapacity averages. GetAllPoints rebuilds a sequence
 * from those averages with straight-line fill-in, followed by the raw buffer values. Serialize and
 * Deserialize write and read every field as pipe-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class RollingHistory
{

    private int maxCapacity;
    private int averageRange;
    private CircularBuffer buffer;
    private List<float> storage = new List<float>();
    private int counter;
    private int size;
    /// <summary>
    /// Index of the newest average in storage.
    /// </summary>
    private int tip;

    private RollingHistory() { }


    public RollingHistory(int size, int maxCapacity, int averageRange)
    {
        this.size = size;
        buffer = new CircularBuffer(size);
        this.averageRange = averageRange;
        this.maxCapacity = maxCapacity;
    }


    public void Add(float f)
    {

        buffer.Push(f);

        // Counting starts only once the buffer holds more than size - averageRange values.
        if (buffer.Count() > size - averageRange)
        {
            counter++;
        }

        if (counter >= averageRange)
        {
            counter = 0;
            float avg = 0;
            // Averages the entries at the averageRange highest buffer indices.
            for (int i = 0; i < averageRange; i++)
            {
                avg += buffer.Get(buffer.Count() - i - 1);
            }
            avg /= averageRange;


            // While storage is still filling, tip is reset to the last index below. Once storage
            // is full, tip advances and overwrites the oldest entry; with maxCapacity 3, for
            // example, the fourth average goes to index 0.
            tip++;
            if (tip >= maxCapacity)
            {
                tip = 0;
            }

            if (storage.Count < maxCapacity)
            {
                storage.Add(avg);
                tip = storage.Count - 1;
            }
            else
            {
                storage[tip] = avg;
            }
        }

    }

    public List<float> GetAllPoints()
    {
        List<float> output = new List<float>();
        for (int i = 0; i < storage.Count; i++)
        {
            int index = WrapIndex(i);
            output.Add(storage[index]);

            float extraPoint = 0;
            int nextIndex = WrapIndex(i + 1);
            // Adds averageRange - 1 points on the line between each pair of consecutive averages,
            // and none after the newest.
            if (nextIndex < storage.Count && i + 1 < storage.Count)
            {
                for (int j = averageRange - 1; j >= 1; j--)
                {
                    //gets a point between this storage and the next on a line
                    extraPoint = (float)j / (float)averageRange * storage[index] + storage[nextIndex] * (1 - (float)j / (float)averageRange);
                    output.Add(extraPoint);
                }
            }
        }
        // Pushes made since the last average add counter points, running from near the newest
        // average to buffer entry Count - averageRange, which is reached at j = 0.
        if (counter > 0 && storage.Count > 0)
        {
            float a = buffer.Get(buffer.Count() - averageRange);
            int i = WrapIndex(storage.Count - 1);

            float b = storage[i];
            float extraPoint = 0;

            for (int j = counter - 1; j >= 0; j--)
            {
                extraPoint = (float)j / (float)counter * b + a * (1 - (float)j / (float)counter);
                output.Add(extraPoint);
            }
        }
        if (buffer.Count() == size)
        {
            // When the buffer is full, the averageRange - 1 highest indices are left out.
            for (int i = averageRange - 1; i < buffer.Count(); i++)
            {
                output.Add(buffer.Get(buffer.Count() - i - 1));
            }
        }
        else
        {
            for (int i = 0; i < buffer.Count(); i++)
            {
                output.Add(buffer.Get(buffer.Count() - i - 1));
            }
        }
        return output;
    }

    /// <summary>
    /// Maps position i, counted oldest first, to a storage index. When storage is full the oldest
    /// entry sits just after tip, so with three slots and tip 1, positions 0, 1 and 2 map to 2, 0
    /// and 1.
    /// </summary>
    private int WrapIndex(int index)
    {
        int si = index;
        int size = storage.Count;
        if (tip < size && size == maxCapacity)
        {
            si = tip + 1 + index;
        }
        if (si >= size)
        {
            si = si - size;
        }

        return si;

    }

    public string Serialize()
    {
        var builder = new StringBuilder();
        builder.Append(maxCapacity).Append("|");
        builder.Append(averageRange).Append("|");
        builder.Append(counter).Append("|");
        builder.Append(size).Append("|");
        builder.Append(tip).Append("|");
        for (int i = 0; i < storage.Count; i++)
        {
            // Each average is followed by ':', so Deserialize skips the empty piece after the last
            // one.
            builder.Append(storage[i]).Append(":");
        }
        builder.Append("|");
        builder.Append(buffer.Serialize());

        return builder.ToString();
    }

    public static RollingHistory Deserialize(string str)
    {
        RollingHistory h = new RollingHistory();
        var array = str.Split('|');
        h.maxCapacity = int.Parse(array[0]);
        h.averageRange = int.Parse(array[1]);
        h.counter = int.Parse(array[2]);
        h.size = int.Parse(array[3]);
        h.tip = int.Parse(array[4]);

        var storages = array[5].Split(':');
        h.storage.Clear();
        for (int i = 0; i < storages.Length; i++)
        {
            if (string.IsNullOrEmpty(storages[i]))
            {
                continue;
            }
            h.storage.Add(float.Parse(storages[i]));
        }

        // Only this piece is read for the buffer, so the buffer's text must contain no '|'.
        h.buffer = CircularBuffer.Deserialize(array[6]);
        return h;
    }
}
