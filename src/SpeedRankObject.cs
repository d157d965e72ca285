/*
 * Leaderboard row showing rank, name and a day count, with negative scores shown as 0. While a
 * score's name is still empty, the row shows a placeholder and polls for the name. Any poll
 * already running is stopped before the row is filled again.
 */
using UnityEngine;
using System.Collections;

public class SpeedRankObject : MonoBehaviour {

	public UILabel rankNum;
	public UILabel rankName;
	public UILabel rankDays;
	public UILabel rankDayWord;

	private Coroutine pollCoroutine;

	public void SetScore(IScores.Score score, string r)
	{
		rankNum.text = r;
		rankName.text = score.GetName();

		var l = score.score;
		if(l < 0L)
		{
			l = 0L;
		}

		rankDays.text = l.ToString();

		rankDayWord.gameObject.SetActive (true);

		if (pollCoroutine != null) 
		{
			StopCoroutine(pollCoroutine);
			pollCoroutine = null;
		}

		if(string.IsNullOrEmpty(score.GetName()) == true)
		{
			rankName.text = "...";

			pollCoroutine = StartCoroutine(PollScoreName(score));
		}

	}

	IEnumerator PollScoreName(IScores.Score score) {
		int timeout = 0;
		// Checks every 0.1 s up to 100 times, about 10 s, then shows ??? if no name has arrived.
		while (timeout < 100) {
			yield return new WaitForSeconds(0.1f);

			if (string.IsNullOrEmpty(score.GetName()) == false) {
				rankName.text = score.GetName();
				yield break;
			}

			timeout++;
		}
		rankName.text = "???";
	}

	public void SetText(string r, string n, string d)
	{
		if (pollCoroutine != null) 
		{
			StopCoroutine(pollCoroutine);
		}

		rankNum.text = r;
		rankName.text = n;
		rankDays.text = d;
		// The day word is shown only when a day count is given.
		rankDayWord.gameObject.SetActive (!string.IsNullOrEmpty (d));
	}
}
