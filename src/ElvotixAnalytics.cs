// Stands in for the studio's analytics service: each report is written as one Debug.Log line.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Game session events, end of game tech and gene picks, and tracked links, reported to the
/// analytics service. Here each report is one log line; OpenURL opens the link.
/// </summary>
public static class ElvotixAnalytics
{
	/// <summary>The kinds of event PostEvent sends.</summary>
	public static class EventTypePost
	{
		public const string Disconnect = "disconnect";
		public const string Finish = "finish";
		public const string SendPing = "ping";
	}

	/// <summary>An event of the running game; -1 marks a value that doesn't apply.</summary>
	public static void PostEvent(string eventType, int value1, int value2, int value3, string data)
	{
		Debug.Log("Analytics: event " + eventType + " " + value1 + " " + value2 + " " + value3 + " '" + data + "'");
	}

	/// <summary>
	/// The end of a game: mode, difficulty, score, result, the disease's techs, its genes, its type
	/// and its start country.
	/// </summary>
	public static void RecordTechAnalytics(IGame.GameType gameType, int difficulty, int score, bool won, int techWin, List<Technology> technologies, List<Gene> genes, Disease.EDiseaseType diseaseType, string nexusCountryId)
	{
		StringBuilder geneIds = new StringBuilder();
		if (genes != null)
		{
			foreach (Gene gene in genes)
			{
				geneIds.Append(geneIds.Length > 0 ? "," : "").Append((gene != null && !string.IsNullOrEmpty(gene.id)) ? gene.id : "empty");
			}
		}
		Debug.Log("Analytics: game " + gameType + " difficulty " + difficulty + " score " + score + (won ? " won" : " lost") + " techWin " + techWin + " disease " + diseaseType + " nexus " + nexusCountryId + " techs " + (technologies != null ? technologies.Count : 0) + " genes [" + geneIds + "]");
	}

	/// <summary>The player left the game session.</summary>
	public static void EndGameSession()
	{
		Debug.Log("Analytics: end game session");
	}

	/// <summary>Opens a link, reporting it first.</summary>
	public static void OpenURL(string url)
	{
		Debug.Log("Analytics: open " + url);
		Application.OpenURL(url);
	}
}
