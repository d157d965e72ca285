using System;
using UnityEngine;

/// <summary>
/// Two-player chart. Slot 3 is a shared slice whose share is added to the labels of slots 2 and 4.
/// p1Killed and p2Killed are divided by the raw total once per call.
/// </summary>
public class PieChartMP : PieChart
{
		public Renderer CloneSource = (Renderer) null;
		public Renderer CloneTarget = (Renderer) null;
		public ChartLabel P1InfectedBig = (ChartLabel) null;
		public ChartLabel P2InfectedBig = (ChartLabel) null;
		public ChartLabel DeadBig = (ChartLabel) null;
		public ChartLabel P1InfectedSmall = (ChartLabel) null;
		public ChartLabel P2InfectedSmall = (ChartLabel) null;
		public ChartLabel DeadSmall = (ChartLabel) null;
		public float inDist = 160f;
		public float outDist = 240f;
		public float p1Killed;
		public float p2Killed;
		private const float minPercent = 0.05f;

		/// <summary>
		/// Same normalisation as the base class, including the in-place overwrite of factors, but
		/// Step is left untouched and labels are not pulled inward.
		/// </summary>
		public override void SetFactors(float[] factors)
		{
				  float[] numArray = new float[factors.Length];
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
				  for (int index = 0; index < index1; ++index)
				  {
						if ((double) factors[index] > 0.0)
						{
								numArray[index] = factors[index] / num1;
								factors[index] = numArray[index];
								if ((double) factors[index] < (double) this.minDegrees)
										factors[index] = this.minDegrees;
								num2 += factors[index];
						}
				  }
				  float num3 = 0.0f;
				  float num4 = 0.0f;
				  float num5 = 0.0f;
				  float num6 = 6.2831855f * (1f / num2);
				  float distance = this.Distance;
				  int index2 = 0;
				  for (int count = this.ChartSegments.Count; index2 < count; ++index2)
				  {
						Renderer chartSegment = this.ChartSegments[index2];
						if (index2 < index1 && (double) factors[index2] > 0.0)
						{
								num4 = factors[index2] * num6;
								num5 = num3 + num4;
								float f = (float) (((double) num3 + (double) num5) * 0.5);
								if ((double) numArray[index2] > 0.0500000007450581)
								{
										// Label slots may be left empty in this variant, so every
										// label access is null-checked.
										if ((UnityEngine.Object) this.ChartLabels[index2] != (UnityEngine.Object) null)
										{
												this.ChartLabels[index2].transform.localPosition = new Vector3(Mathf.Sin(f) * distance, Mathf.Cos(f) * distance, this.ZOffset);
												// The small player labels sit on the slot 3
												// mid-angle, one inside and one outside, at inDist
												// and outDist.
												if (index2 == 3)
												{
														this.P2InfectedSmall.transform.localPosition = new Vector3(Mathf.Sin(f) * this.inDist, Mathf.Cos(f) * this.inDist, this.ZOffset);
														this.P1InfectedSmall.transform.localPosition = new Vector3(Mathf.Sin(f) * this.outDist, Mathf.Cos(f) * this.outDist, this.ZOffset);
												}
												float num4BIG = numArray[index2];
												// Slots 2 and 4 show their own share plus the shared
												// slot 3.
												if ((index2 == 2)
												    || (index2 == 4))
												{
													num4BIG += numArray[3];
												}
											
												this.ChartLabels[index2].SetPercent(Mathf.RoundToInt(num4BIG * 100f));
												this.ChartLabels[index2].gameObject.SetActive(true);
										}
								}
								else if ((UnityEngine.Object) this.ChartLabels[index2] != (UnityEngine.Object) null)
										this.ChartLabels[index2].gameObject.SetActive(false);
								chartSegment.material.SetFloat("_MinAngle", num3);
								chartSegment.material.SetFloat("_MaxAngle", num5);
								chartSegment.gameObject.SetActive(true);
								// The renderer set as CloneSource mirrors its angles and
								// visibility onto CloneTarget.
								if ((UnityEngine.Object) this.CloneSource == (UnityEngine.Object) chartSegment)
								{
										this.CloneTarget.material.SetFloat("_MinAngle", num3);
										this.CloneTarget.material.SetFloat("_MaxAngle", num5);
										this.CloneTarget.gameObject.SetActive(true);
								}
								num3 += num4;
						}
						else
						{
								// A segment is hidden only when its label exists, so an unlabelled
								// slot keeps whatever visibility it had.
								if ((UnityEngine.Object) this.ChartLabels[index2] != (UnityEngine.Object) null)
								{
										this.ChartLabels[index2].gameObject.SetActive(false);
										chartSegment.gameObject.SetActive(false);
								}
								if ((UnityEngine.Object) this.CloneSource == (UnityEngine.Object) chartSegment)
										this.CloneTarget.gameObject.SetActive(false);
						}
						// This block runs once per segment, not once per chart, so its state ends
						// on the last pass.
						if ((double) numArray[1] > 0.0)
						{
								this.P1InfectedSmall.gameObject.SetActive(false);
								this.P2InfectedSmall.gameObject.SetActive(false);
								this.DeadSmall.gameObject.SetActive(false);
						}
						else
						{
								this.P1InfectedSmall.gameObject.SetActive(false);
								this.P2InfectedSmall.gameObject.SetActive(false);
								// When both player shares exceed 5%, the bigger share keeps its
								// big label and the other shows a small copy at the same spot.
								// Ties keep both big labels.
								if ((double) numArray[2] > 0.0500000007450581 && (double) numArray[4] > 0.0500000007450581)
								{
										this.P1InfectedSmall.transform.localPosition = this.P1InfectedBig.transform.localPosition;
										this.P2InfectedSmall.transform.localPosition = this.P2InfectedBig.transform.localPosition;
										this.P1InfectedSmall.percent.text = this.P1InfectedBig.percent.text;
										this.P2InfectedSmall.percent.text = this.P2InfectedBig.percent.text;

										this.P1InfectedBig.gameObject.SetActive(numArray[4] >= numArray[2]);
										this.P1InfectedSmall.gameObject.SetActive(numArray[4] < numArray[2]);
										this.P2InfectedBig.gameObject.SetActive(numArray[2] >= numArray[4]);
										this.P2InfectedSmall.gameObject.SetActive(numArray[2] < numArray[4]);
								}
						}
						// Runs on the first segment pass only, so each value is divided by
						// num1 once.
						if (index2 == 0)
						{
								this.p1Killed /= num1;
								this.p2Killed /= num1;
						}
						this.DeadSmall.gameObject.SetActive(false);
				  }
		}
}
