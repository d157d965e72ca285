using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders population shares as pie segments. Lists are indexed by slot: 0 healthy, 1 infected, 2
/// dead, 3 zombie, and ChartLabels must be at least as long as ChartSegments.
/// </summary>
public class PieChart : MonoBehaviour
{
		public List<Renderer> ChartSegments;
		public List<ChartLabel> ChartLabels;
		public float minDegrees = 0.02f;
		public float Distance = 220f;
		public float Step = 50f;
		public float ZOffset = -51f;

		public virtual void SetSprites(string deadSprite, string healthySprite, string infectedSprite, string zombieSprite)
		{
				this.ChartLabels[2].icon.spriteName = deadSprite;
				this.ChartLabels[0].icon.spriteName = healthySprite;
				this.ChartLabels[1].icon.spriteName = infectedSprite;
				this.ChartLabels[3].icon.spriteName = zombieSprite;
		}

		public virtual void SetMaterials(Material deadMaterial, Material healthyMaterial, Material infectedMaterial, Material zombieMaterial)
		{
				this.ChartSegments[2].material = deadMaterial;
				this.ChartSegments[0].material = healthyMaterial;
				this.ChartSegments[1].material = infectedMaterial;
				this.ChartSegments[3].material = zombieMaterial;
		}

		/// <summary>
		/// Normalises factors in place, so the caller's array is overwritten with shares. An
		/// all-zero input becomes a full slice for slot 0.
		/// </summary>
		public virtual void SetFactors(float[] factors)
		{
				// This overrides any Step set in the inspector on every call.
				this.Step = 15f;
				float[] numArray = new float[factors.Length];
				// Only the first min(factors, segments) entries take part; later segments are
				// hidden.
				int index1 = factors.Length < this.ChartSegments.Count ? factors.Length : this.ChartSegments.Count;
				float num1 = 0.0f;
				for (int index = 0; index < index1; ++index)
						num1 += factors[index];
				if ((double) num1 == 0.0)
				{
						factors[0] = 1f;
						num1 = 1f;
				}
				float num2 = 0.0f;
				int num3 = 0;
				for (int index = 0; index < index1; ++index)
				{
						if ((double) factors[index] > 0.0)
						{
								numArray[index] = factors[index] / num1;
								factors[index] = numArray[index];
								// Tiny shares are raised to minDegrees so a slice stays visible.
								// This makes num2 exceed 1, and the rescale below absorbs it.
								if ((double) factors[index] < (double) this.minDegrees)
										factors[index] = this.minDegrees;
								num2 += factors[index];
						}
				}
				float num4 = 0.0f;
				float num5 = 0f;
				float num6 = 0.0f;
				// Radians per unit of share. Example: shares 0.5, 0.49, 0.02 (raised from 0.01)
				// give num2 = 1.01, so each unit covers 2π/1.01.
				float num7 = 6.2831855f * (1f / num2);
				float distance = this.Distance;
				int index2 = 0;
				for (int count = this.ChartSegments.Count; index2 < count; ++index2)
				{
						Renderer chartSegment = this.ChartSegments[index2];
						if (index2 < index1 && (double) factors[index2] > 0.0)
						{
								num5 = factors[index2] * num7;
								num6 = num4 + num5;
								// Mid-angle of the slice, measured clockwise from the top because
								// sin drives x and cos drives y.
								float f = (float) (((double) num4 + (double) num6) * 0.5);
								// From the second slice under 10% onward, each small slice pulls
								// its label Step inward so neighbouring labels don't overlap.
								if ((double) (factors[index2]) < 0.100000001490116)
								{
										num3++;
										if (num3 > 1)
												distance -= this.Step;
								}
								// Labels use the true share (numArray), not the raised one, and
								// appear only above 5%.
								if ((double) numArray[index2] > 0.0500000007450581)
								{
										this.ChartLabels[index2].transform.localPosition = new Vector3(Mathf.Sin(f) * distance, Mathf.Cos(f) * distance, this.ZOffset);
										this.ChartLabels[index2].SetPercent(Mathf.RoundToInt(numArray[index2] * 100f));
										this.ChartLabels[index2].gameObject.SetActive(true);
								}
								else
										this.ChartLabels[index2].gameObject.SetActive(false);
								chartSegment.material.SetFloat("_MinAngle", num4);
								chartSegment.material.SetFloat("_MaxAngle", num6);
								chartSegment.gameObject.SetActive(true);
								num4 += num5;
						}
						else
						{
								this.ChartLabels[index2].gameObject.SetActive(false);
								chartSegment.gameObject.SetActive(false);
						}
				}
		}
}
