/*
 * Numeric helpers for the game model: random draws from UnityEngine.Random, logs and rounding
 * through UnityEngine.Mathf with inputs cast to float, and min, max, clamp and lerp for double and
 * int. The two static turn flags are not read here, and the counter methods have empty bodies.
 */
using System;
using Random = UnityEngine.Random;

public class ModelUtils {

    public static bool WithinGameTurn = false;
    public static bool WithinEventTurn = false;

    public static void PrintCounter(string tag = "") { }
    public static void ClearCounter() { }

    // Both inclusive
    public static int IntRand(int min, int max) {
        // Random.Range's int overload excludes its upper bound, so the +1 makes max reachable:
        // IntRand(1, 6) calls Range(1, 7) and yields 1 to 6.
        return Random.Range(min, max + 1);
    }

    public static float FloatRand(float min, float max) {
        // Random.value lies in [0, 1], so both ends can be returned; FloatRand(2, 4) with value
        // 0.25 gives 2.5.
        return min + Random.value * (max - min);
    }

    ///////////////////////////////////////////////////////////////
    // Rounding, Min, Max, Clamp, etc.
    ///////////////////////////////////////////////////////////////

    public static double Log(double f, double p) {
        // The float cast keeps about seven significant digits, so results carry float precision
        // despite the double type.
        return UnityEngine.Mathf.Log((float)f, (float)p);
    }

    public static double Log(double f) {
        return UnityEngine.Mathf.Log((float)f);
    }

    public static double Log10(double f) {
        return UnityEngine.Mathf.Log10((float)f);
    }

    public static double Round(double d) {
        // Mathf.Round sends exact halves to the even neighbour: Round(2.5) returns 2.
        return UnityEngine.Mathf.Round((float) d);
    }

    public static long RoundToLong(double d) {
        // The cast truncates toward zero, and the checks below push halves away from zero: 2.5
        // gives 3, -2.5 gives -3, unlike Round.
        long intPortion = (long)d;

        if (d > 0 && d >= intPortion + 0.5)
            return intPortion + 1;

        if (d < 0 && d <= intPortion - 0.5)
            return intPortion - 1;

        return intPortion;
    }

    public static int RoundToInt(double d) {
        return UnityEngine.Mathf.RoundToInt((float) d);
    }

    public static int FloorToInt(double d) {
        return UnityEngine.Mathf.FloorToInt((float) d);
    }

    public static int CeilToInt(double d) {
        return UnityEngine.Mathf.CeilToInt((float) d);
    }

    public static double Max(double a, double b) {
        if (a > b) {
            return a;
        } else {
            return b;
        }
    }

    public static int Max(int a, int b) {
        if (a > b) {
            return a;
        } else {
            return b;
        }
    }

    public static double Min(double a, double b) {
        // On equal inputs a is returned.
        if (a > b) {
            return b;
        } else {
            return a;
        }
    }

    public static int Min(int a, int b) {
        if (a < b) {
            return a;
        } else {
            return b;
        }
    }

    public static double Clamp(double val, double min, double max) {
        if (val < min) {
            return min;
        } else if (val > max) {
            return max;
        } else {
            return val;
        }
    }

    public static int Clamp(int val, int min, int max) {
        if (val < min) {
            return min;
        } else if (val > max) {
            return max;
        } else {
            return val;
        }
    }

    // Progress 0 -> 1, anything outside is clamped
    public static double Lerp(double start, double end, double progress) {
        if (progress > 1) {
            return end;
        } else if (progress < 0) {
            return start;
        } else {
            // Lerp(10, 20, 0.25) gives 10 + 0.25 * 10 = 12.5.
            return start + (progress * (end - start));
        }
    }

    public static double DoubleRand(double min, double max) {
        return min + Random.value * (max - min);
    }
		
}
