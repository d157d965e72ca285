using System.Collections;
using UnityEngine;

/// <summary>
/// One row of the leaderboard on the scores screen: rank, player name and score, with the local
/// player's own row highlighted. Rows are pooled by CMainScoresSubScreen and refilled with SetData.
/// </summary>
public class ScoreObject : MonoBehaviour
{
	public UILabel rankLabel;

	public UILabel nameLabel;

	public UILabel scoreLabel;

	/// <summary>Shown only on the local player's row.</summary>
	public GameObject userHighlight;

	private Coroutine pollCoroutine;

	public void SetData(IScores.Score score)
	{
		if (pollCoroutine != null)
		{
			StopCoroutine(pollCoroutine);
			pollCoroutine = null;
		}

		rankLabel.text = score.rank.ToString();
		// Negative scores are shown as 0.
		scoreLabel.text = System.Math.Max(0L, score.score).ToString("N0");
		if (userHighlight != null)
		{
			userHighlight.SetActive(score.isUser);
		}

		string name = score.GetName();
		if (string.IsNullOrEmpty(name))
		{
			// The platform may learn the name later, so it is polled.
			nameLabel.text = "...";
			if (gameObject.activeInHierarchy)
			{
				pollCoroutine = StartCoroutine(PollScoreName(score));
			}
		}
		else
		{
			nameLabel.text = name;
		}
	}

	/// <summary>Checks every 0.1 s for about 10 seconds, then shows ???.</summary>
	private IEnumerator PollScoreName(IScores.Score score)
	{
		for (int tries = 0; tries < 100; tries++)
		{
			yield return new WaitForSeconds(0.1f);
			string name = score.GetName();
			if (!string.IsNullOrEmpty(name))
			{
				nameLabel.text = name;
				pollCoroutine = null;
				yield break;
			}
		}
		nameLabel.text = "???";
		pollCoroutine = null;
	}
}
