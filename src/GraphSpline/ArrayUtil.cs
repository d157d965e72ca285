using System.Text;

namespace GraphSpline {
    public static class ArrayUtil {
        public static string ToString<T>(T[] array, string format = "") {
            // Using a StringBuilder because strings are immutable and the general concatenation with + generates a lot of garbage collections.
            StringBuilder builder = new StringBuilder();
            // The format goes inside the placeholder, e.g. ":F2" gives "{0:F2}". An empty array
            // yields an empty string.
            string f = "{0" + format + "}";
            for (int i = 0; i < array.Length; i++) {
                // Dont append comma to the last element
                if(i < array.Length - 1) {
                    builder.AppendFormat(f + ", ", array[i]);
                } else {
                    builder.AppendFormat(f, array[i]);
                }
            }

            return builder.ToString();
        }
    }
}
