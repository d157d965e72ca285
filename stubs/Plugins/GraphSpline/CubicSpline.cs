// Stand-in for the CubicSpline class of the GraphSpline cubic-spline library (its ArrayUtil is in src/GraphSpline).
using System;

namespace GraphSpline
{
	/// <summary>Natural cubic splines (zero second derivative at both ends).</summary>
	public partial class CubicSpline
	{
		/// <summary>
		/// Fits a parametric spline through the points (x[i], y[i]), taking the distance along the points
		/// as the parameter, and returns nOutputPoints points spaced evenly along it, first and last on the
		/// first and last input points. Repeated consecutive points are skipped.
		/// </summary>
		public static void FitGeometric(float[] x, float[] y, int nOutputPoints, out float[] xs, out float[] ys)
		{
			int n = Math.Min(x.Length, y.Length);
			xs = new float[Math.Max(0, nOutputPoints)];
			ys = new float[xs.Length];
			if (n == 0 || xs.Length == 0)
			{
				return;
			}

			// Knots: cumulative distance, without zero-length steps.
			float[] t = new float[n];
			float[] px = new float[n];
			float[] py = new float[n];
			int count = 0;
			for (int i = 0; i < n; i++)
			{
				if (count > 0)
				{
					float dx = x[i] - px[count - 1];
					float dy = y[i] - py[count - 1];
					float step = (float)Math.Sqrt(dx * dx + dy * dy);
					if (step <= 0f)
					{
						continue;
					}
					t[count] = t[count - 1] + step;
				}
				px[count] = x[i];
				py[count] = y[i];
				count++;
			}

			if (count == 1)
			{
				for (int i = 0; i < xs.Length; i++)
				{
					xs[i] = px[0];
					ys[i] = py[0];
				}
				return;
			}

			float[] mx = SecondDerivatives(t, px, count);
			float[] my = SecondDerivatives(t, py, count);
			float total = t[count - 1];
			int segment = 0;
			for (int i = 0; i < xs.Length; i++)
			{
				float at = xs.Length == 1 ? 0f : total * i / (xs.Length - 1);
				while (segment < count - 2 && at > t[segment + 1])
				{
					segment++;
				}
				xs[i] = Evaluate(t, px, mx, segment, at);
				ys[i] = Evaluate(t, py, my, segment, at);
			}
		}

		/// <summary>Second derivatives at the knots of the natural spline through (t[i], v[i]) (tridiagonal solve).</summary>
		private static float[] SecondDerivatives(float[] t, float[] v, int n)
		{
			float[] m = new float[n];
			if (n < 3)
			{
				return m;
			}
			float[] c = new float[n];
			float[] d = new float[n];
			for (int i = 1; i < n - 1; i++)
			{
				float h0 = t[i] - t[i - 1];
				float h1 = t[i + 1] - t[i];
				float a = h0;
				float b = 2f * (h0 + h1);
				float r = 6f * ((v[i + 1] - v[i]) / h1 - (v[i] - v[i - 1]) / h0);
				float denominator = b - a * c[i - 1];
				c[i] = h1 / denominator;
				d[i] = (r - a * d[i - 1]) / denominator;
			}
			for (int i = n - 2; i >= 1; i--)
			{
				m[i] = d[i] - c[i] * m[i + 1];
			}
			return m;
		}

		private static float Evaluate(float[] t, float[] v, float[] m, int i, float at)
		{
			float h = t[i + 1] - t[i];
			float a = (t[i + 1] - at) / h;
			float b = (at - t[i]) / h;
			return a * v[i] + b * v[i + 1] + ((a * a * a - a) * m[i] + (b * b * b - b) * m[i + 1]) * h * h / 6f;
		}
	}
}
