/*
 * Two-player pie chart that repeats the base SetFactors layout with a different label pass. Labels
 * are null-checked and all sit at Distance, with no small-slice step, and Step is not reset. A
 * second renderer, CloneTarget, copies the angle range and visibility of whichever segment is
 * CloneSource. Slot 3's midpoint also places two extra small labels at inDist and outDist. When
 * shares[1] is zero, the Big and Small infected labels are swapped depending on which of slots 2
 * and 4 is larger. factors needs at least five elements, because shares[2] and shares[4] are read
 * directly.
 */
using System;
using UnityEngine;

/// <summary>
/// Two-player chart. Slot 3 is a shared slice whose share is added to the labels of slots 2 and 4.
/// p1Killed and p2Killed are divided by the raw total once per call.
/// </summary>
public class PieChartMP : PieChart
{
		/// <summary>
		/// Compared by reference against each segment. CloneTarget is only touched when CloneSource
		/// is one of ChartSegments.
		/// </summary>
		public Renderer CloneSource = (Renderer) null;
		public Renderer CloneTarget = (Renderer) null;
		public ChartLabel P1InfectedBig = (ChartLabel) null;
		public ChartLabel P2InfectedBig = (ChartLabel) null;
		public ChartLabel DeadBig = (ChartLabel) null;
		public ChartLabel P1InfectedSmall = (ChartLabel) null;
		public ChartLabel P2InfectedSmall = (ChartLabel) null;
		public ChartLabel DeadSmall = (ChartLabel) null;
		/// <summary>
		/// Radii of the two small infected labels on slot 3's midline: P2InfectedSmall inside at
		/// inDist and P1InfectedSmall outside at outDist.
		/// </summary>
		public float inDist = 160f;
		public float outDist = 240f;
		public float p1Killed;
		public float p2Killed;
		private const float minPercent = 0.05f;

		public override void SetFactors(float[] factors)
		{
				  float[] shares = new float[factors.Length];
				  int usedCount = factors.Length < this.ChartSegments.Count ? factors.Length : this.ChartSegments.Count;
				  float total = 0.0f;
				  for (int index = 0; index < usedCount; ++index)
						total += factors[index];
				  // Same zero-sum fallback as the base. This also makes total 1 for the p1Killed
				  // and p2Killed division further down.
				  if ((double) total == 0.0)
				  {
						factors[0] = 1f;
						total = 1f;
				  }
				  float raisedTotal = 0.0f;
				  for (int index = 0; index < usedCount; ++index)
				  {
						if ((double) factors[index] > 0.0)
						{
								shares[index] = factors[index] / total;
								factors[index] = shares[index];
								if ((double) factors[index] < (double) this.minDegrees)
										factors[index] = this.minDegrees;
								raisedTotal += factors[index];
						}
				  }
				  float startAngle = 0.0f;
				  float sliceAngle = 0.0f;
				  float endAngle = 0.0f;
				  float radiansPerShare = 6.2831855f * (1f / raisedTotal);
				  // Never reduced in this override, so every label uses the full Distance.
				  float distance = this.Distance;
				  int slot = 0;
				  for (int count = this.ChartSegments.Count; slot < count; ++slot)
				  {
						Renderer chartSegment = this.ChartSegments[slot];
						if (slot < usedCount && (double) factors[slot] > 0.0)
						{
								sliceAngle = factors[slot] * radiansPerShare;
								endAngle = startAngle + sliceAngle;
								float midAngle = (float) (((double) startAngle + (double) endAngle) * 0.5);
								if ((double) shares[slot] > 0.0500000007450581)
								{
										if ((UnityEngine.Object) this.ChartLabels[slot] != (UnityEngine.Object) null)
										{
												this.ChartLabels[slot].transform.localPosition = new Vector3(Mathf.Sin(midAngle) * distance, Mathf.Cos(midAngle) * distance, this.ZOffset);
												if (slot == 3)
												{
														this.P2InfectedSmall.transform.localPosition = new Vector3(Mathf.Sin(midAngle) * this.inDist, Mathf.Cos(midAngle) * this.inDist, this.ZOffset);
														this.P1InfectedSmall.transform.localPosition = new Vector3(Mathf.Sin(midAngle) * this.outDist, Mathf.Cos(midAngle) * this.outDist, this.ZOffset);
												}
												float labelShare = shares[slot];
												// Labels 2 and 4 show their own share plus slot 3's.
												// Example: shares[2] = 0.30 and shares[3] = 0.10
												// make label 2 read 40. shares[3] is 0 when slot 3's
												// factor was not positive.
												if ((slot == 2)
												    || (slot == 4))
												{
													labelShare += shares[3];
												}
											
												this.ChartLabels[slot].SetPercent(Mathf.RoundToInt(labelShare * 100f));
												this.ChartLabels[slot].gameObject.SetActive(true);
										}
								}
								else if ((UnityEngine.Object) this.ChartLabels[slot] != (UnityEngine.Object) null)
										this.ChartLabels[slot].gameObject.SetActive(false);
								chartSegment.material.SetFloat("_MinAngle", startAngle);
								chartSegment.material.SetFloat("_MaxAngle", endAngle);
								chartSegment.gameObject.SetActive(true);
								// The clone receives the same angles as its source, so the two
								// draw the same slice.
								if ((UnityEngine.Object) this.CloneSource == (UnityEngine.Object) chartSegment)
								{
										this.CloneTarget.material.SetFloat("_MinAngle", startAngle);
										this.CloneTarget.material.SetFloat("_MaxAngle", endAngle);
										this.CloneTarget.gameObject.SetActive(true);
								}
								startAngle += sliceAngle;
						}
						else
						{
								if ((UnityEngine.Object) this.ChartLabels[slot] != (UnityEngine.Object) null)
								{
										this.ChartLabels[slot].gameObject.SetActive(false);
										chartSegment.gameObject.SetActive(false);
								}
								if ((UnityEngine.Object) this.CloneSource == (UnityEngine.Object) chartSegment)
										this.CloneTarget.gameObject.SetActive(false);
						}
						// Runs on every pass of the segment loop, so it sees labels already
						// positioned in earlier passes. When shares[1] is positive, all small
						// labels stay hidden.
						if ((double) shares[1] > 0.0)
						{
								this.P1InfectedSmall.gameObject.SetActive(false);
								this.P2InfectedSmall.gameObject.SetActive(false);
								this.DeadSmall.gameObject.SetActive(false);
						}
						else
						{
								this.P1InfectedSmall.gameObject.SetActive(false);
								this.P2InfectedSmall.gameObject.SetActive(false);
								// Example: shares[2] = 0.3 and shares[4] = 0.2 show
								// P1InfectedSmall and P2InfectedBig. Equal shares show both Big
								// labels. Small labels take the position and text of their Big
								// counterpart first.
								if ((double) shares[2] > 0.0500000007450581 && (double) shares[4] > 0.0500000007450581)
								{
										this.P1InfectedSmall.transform.localPosition = this.P1InfectedBig.transform.localPosition;
										this.P2InfectedSmall.transform.localPosition = this.P2InfectedBig.transform.localPosition;
										this.P1InfectedSmall.percent.text = this.P1InfectedBig.percent.text;
										this.P2InfectedSmall.percent.text = this.P2InfectedBig.percent.text;

										this.P1InfectedBig.gameObject.SetActive(shares[4] >= shares[2]);
										this.P1InfectedSmall.gameObject.SetActive(shares[4] < shares[2]);
										this.P2InfectedBig.gameObject.SetActive(shares[2] >= shares[4]);
										this.P2InfectedSmall.gameObject.SetActive(shares[2] < shares[4]);
								}
						}
						// Runs on the first segment pass only, so each value is divided by
						// total once.
						if (slot == 0)
						{
								// These become fractions of the raw total rather than of the
								// raised shares. A zero total was already replaced by 1.
								this.p1Killed /= total;
								this.p2Killed /= total;
						}
						// Hidden on every pass, whatever the shares.
						this.DeadSmall.gameObject.SetActive(false);
				  }
		}
}
