using System;
using System.Text;

// This is a structure to keep track of a moving average over a fixed number
// of entries. It keeps the moving average value and updates it as new values
// are pushed, so memory usage is constant. The 'Push' function adds a new
// value, replacing the oldest one once the window is full. If you want access
// to the last values that are tracked, you can use the 'Get' method and an
// offset to access previously pushed values.
public class MovingAverage {
    float[] entries;
    int index;
    int count;
    float value;
    int DAYS;

    /// <summary>
    /// Wraps by the array length (DAYS). Returns 0 when empty. A negative index lands in
    /// range only if it is no lower than -DAYS.
    /// </summary>
    private int WrapIndex(int index) {
        if (count == 0) {
            return 0;
        } else if (index < 0) {
            return (DAYS + index) % DAYS;
        } else {
            return index % DAYS;
        }
    }

    /// <summary>
    /// count starts at 0, so Average reports initial until the first Push. That Push multiplies by
    /// count 0, so initial drops out.
    /// </summary>
    public MovingAverage(int days, float initial) {
        DAYS = days;
        value = initial;
        entries = new float[days];
    }

    public void Clear() {
        for (int i = 0; i < entries.Length; i++) {
            entries[i] = 0;
        }
        value = 0;
        index = 0;
        count = 0;
    }

    public void Push(float num) {
        // Advancing before writing keeps index on the newest entry. The first write goes to slot
        // 1, or slot 0 when DAYS is 1.
        index = (index + 1) % DAYS;
        float discarded = entries[index];
        // Rebuilds the sum from average times count. Slots are zero until the window fills, so the
        // subtraction is then a no-op. With DAYS 3, an average of 2 and discarding 1 before
        // pushing 5 gives (6 - 1 + 5) / 3.
        float newVal = value*count - discarded + num;
        entries[index] = num;

        if (count < DAYS) {
            count += 1;
        }

        value = newVal/count;
    }
    public int Count() {
        return count;
    }
    public float Average() {
        return value;
    }

    public float Newest() {
        return entries[index];
    }

    public float Oldest() {
        if (count == 0) {
            return 0;
        }
        return entries[WrapIndex(index - count + 1)];
    }

    public float Sum() {
        return value * count;
    }

    public float Get(int offset) {
        if (count == 0) {
            return 0;
        }
        int targetIndex = WrapIndex(index - offset);
        return entries[targetIndex];
    }

    /// <summary>
    /// How far the newest value is from the average, in percent of the average; 0 while empty or
    /// with an average of 0.
    /// </summary>
    public double AverageChangePercentage() {
        if (Sum() != 0) {
            return ((Newest() - value) / (double)value) * 100;
        }
        return 0;
    }

    /// <summary>
    /// Format is DAYS:value:count:index, then every slot in array order. Deserialize reads these by
    /// position.
    /// </summary>
    public string Serialize() {
        StringBuilder sb = new StringBuilder();
        sb.Append(DAYS).Append(":");
        sb.Append(value).Append(":");
        sb.Append(count).Append(":");
        sb.Append(index).Append(":");

        for (int i = 0; i < entries.Length; i++) {
            sb.Append(entries[i]);
            if (i < entries.Length - 1) {
                sb.Append(":");
            }
        }

        return sb.ToString();
    }

    public static MovingAverage Deserialize (string str) {
        string[] split = str.Split(':');
        int DAYS = int.Parse(split[0]);
        float value = float.Parse(split[1]);
        int count = int.Parse(split[2]);
        int index = int.Parse(split[3]);
        float[] e = new float[DAYS];

        for (int i = 4; i < split.Length; i++) {
            e[i-4] = float.Parse(split[i]);
        }

        // The initializer runs after the constructor and replaces its zero count, zero index and
        // empty array.
        return new MovingAverage(DAYS, value) { count= count, index=index, entries=e};
    }
}
