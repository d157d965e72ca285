/*
 * Lays out a pie chart on the renderers in ChartSegments, with ChartLabels matched to them by
 * index. SetSprites and SetMaterials assign the four categories to fixed slots: 0 healthy, 1
 * infected, 2 dead, 3 zombie. SetFactors turns the input values into shares of their sum and
 * raises tiny shares to a minimum. It then converts the shares into consecutive angle ranges,
 * writes them to each segment's material, and places percentage labels at the slice midpoints. The
 * caller's factors array is overwritten with the raised shares.
 */
using System.Collections.Generic;
using UnityEngine;

public class PieChart : MonoBehaviour
{
		public List<Renderer> ChartSegments;
		public List<ChartLabel> ChartLabels;
		/// <summary>
		/// Compared against shares, which run from 0 to 1, so 0.02 keeps any positive slice at 2%
		/// or more before the final rescale.
		/// </summary>
		public float minDegrees = 0.02f;
		/// <summary>
		/// Radius for label placement; it is reduced by Step for each small slice after the first.
		/// </summary>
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

		public virtual void SetFactors(float[] factors)
		{
				// Overwrites the serialized Step on every call, so the label pull-in in this
				// method is always 15.
				this.Step = 15f;
				float[] shares = new float[factors.Length];
				// Only the first min(factors.Length, ChartSegments.Count) values count; segments
				// past that are hidden.
				int usedCount = factors.Length < this.ChartSegments.Count ? factors.Length : this.ChartSegments.Count;
				float total = 0.0f;
				for (int index = 0; index < usedCount; ++index)
						total += factors[index];
				// With no positive total, slot 0 gets the whole chart, so factors must have at
				// least one element.
				if ((double) total == 0.0)
				{
						factors[0] = 1f;
						total = 1f;
				}
				float raisedTotal = 0.0f;
				int smallSlices = 0;
				for (int index = 0; index < usedCount; ++index)
				{
						if ((double) factors[index] > 0.0)
						{
								shares[index] = factors[index] / total;
								factors[index] = shares[index];
								// Tiny shares are raised to minDegrees so a slice stays visible.
								// This makes raisedTotal exceed 1, and the rescale below absorbs it.
								if ((double) factors[index] < (double) this.minDegrees)
										factors[index] = this.minDegrees;
								raisedTotal += factors[index];
						}
				}
				float startAngle = 0.0f;
				float sliceAngle = 0f;
				float endAngle = 0.0f;
				// Radians per unit of share. Example: shares 0.5, 0.49, 0.02 (raised from 0.01)
				// give raisedTotal = 1.01, so each unit covers 2π/1.01.
				float radiansPerShare = 6.2831855f * (1f / raisedTotal);
				float distance = this.Distance;
				int slot = 0;
				for (int count = this.ChartSegments.Count; slot < count; ++slot)
				{
						Renderer chartSegment = this.ChartSegments[slot];
						// Slots beyond usedCount, or whose factor is zero or negative, get no
						// angle and are hidden together with their label.
						if (slot < usedCount && (double) factors[slot] > 0.0)
						{
								sliceAngle = factors[slot] * radiansPerShare;
								endAngle = startAngle + sliceAngle;
								float midAngle = (float) (((double) startAngle + (double) endAngle) * 0.5);
								// The reduced distance carries over to every later label. Example:
								// Distance 220 with two slices under 10% gives 205 for the second
								// one and all labels after it.
								if ((double) (factors[slot]) < 0.100000001490116)
								{
										smallSlices++;
										if (smallSlices > 1)
												distance -= this.Step;
								}
								// Labels use the true share (shares), not the raised one, and
								// appear only above 5%.
								if ((double) shares[slot] > 0.0500000007450581)
								{
										// Sin gives x and Cos gives y, so angle 0 points along +y
										// and π/2 along +x.
										this.ChartLabels[slot].transform.localPosition = new Vector3(Mathf.Sin(midAngle) * distance, Mathf.Cos(midAngle) * distance, this.ZOffset);
										this.ChartLabels[slot].SetPercent(Mathf.RoundToInt(shares[slot] * 100f));
										this.ChartLabels[slot].gameObject.SetActive(true);
								}
								else
										this.ChartLabels[slot].gameObject.SetActive(false);
								// Angles are in radians and accumulate from 0, so the last visible
								// slice ends at 2π.
								chartSegment.material.SetFloat("_MinAngle", startAngle);
								chartSegment.material.SetFloat("_MaxAngle", endAngle);
								chartSegment.gameObject.SetActive(true);
								startAngle += sliceAngle;
						}
						else
						{
								this.ChartLabels[slot].gameObject.SetActive(false);
								chartSegment.gameObject.SetActive(false);
						}
				}
		}
}
