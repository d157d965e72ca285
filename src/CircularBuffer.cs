/*
 * Keeps the last size floats in a fixed array, overwriting the oldest slot on each Push. Reads
 * cover the newest value, the oldest value, a value some offset back from newest, and the
 * newest-minus-oldest difference. index marks the latest write and count grows up to size, so
 * reads wrap modulo count. Serialize and Deserialize round-trip the count, index, size and every
 * array slot as colon-separated text.
 */
using System.Text;
using UnityEngine;

public class CircularBuffer {

    int count = 0;
    int size;

    /// <summary>
    /// Starts at -1 so the first Push lands in slot 0.
    /// </summary>
    int index = -1;

    float[] values;

    private CircularBuffer() {}

    public CircularBuffer(int size)  {
        this.size = size;
        values = new float[size];
    }

    public void Push(float val) {
        index = (index + 1) % size;
        values[index] = val;
        if(count < size) count++;
    }

    public float Newest() {
        return values[index];
    }

    public float Oldest() {
        // Once full, the slot after index holds the oldest value; e.g. size 3 after four pushes,
        // index is 0 and slot 1 holds the second push.
        return values[WrapIndex(index + 1)];
    }

    int WrapIndex(int i) {
        // Negative positions wrap by adding count, e.g. count 3 and i -1 gives slot 2.
        if(i < 0)
            return (count + i) % count;
        else return i % count;
    }

    public int Count() {
        return count;
    }

    public int Size() {
        return size;
    }

    //offset 0 = newest;
    public float Get(int offset) {
        return values[WrapIndex(index - offset)];
    }

    public float Difference() {
        if(count > 0)
            return (Newest() - Oldest());

        return 0.0f;
    }

    public float DifferenceClamped() {
        return Mathf.Max(0, Difference());
    }

    public string Serialize() {
        StringBuilder builder = new StringBuilder();

        builder.Append(count).Append(":");
        builder.Append(index).Append(":");
        builder.Append(size).Append(":");

        for(int i = 0; i < values.Length; i++) {
            builder.Append(values[i]);
            if(i < values.Length - 1)
                builder.Append(":");
        }

        return builder.ToString();
    }

    public static CircularBuffer Deserialize(string str) {
        string[] parts = str.Split(':');
        int count = int.Parse(parts[0]);
        int index = int.Parse(parts[1]);
        int size = int.Parse(parts[2]);
        float[] values = new float[size];

        // Fields after the three header values fill slots from 0 in order.
        for(int i = 3; i < parts.Length; i++) {
            values[i - 3] = float.Parse(parts[i]);
        }

        CircularBuffer buffer = new CircularBuffer();
        buffer.size = size;
        buffer.count = count;
        buffer.index = index;
        buffer.values = values;

        return buffer;
    }
}
