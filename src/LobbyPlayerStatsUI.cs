/*
 * Fills a lobby player's multiplayer stats panel for one game mode from that player's saved
 * statistics. Populate writes game counts, builds a DiseaseStat for each offered disease type from
 * mode-specific counters and shows the most used one. It then reads per-gene counters from Steam
 * user stats into GeneStat entries, ranks them by count and hands them to the gene item slots in
 * that order. DiseaseStat and GeneStat only pair an item with a count so the lists can be sorted.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyPlayerStatsUI : MonoBehaviour
{
	public UILabel mpRatingLabel;

	public UILabel mpGamesPlayedLabel;

	public UILabel mpGamesWonLabel;

	public UILabel mpGamesDrawnLabel;

	public UILabel mpBacteriaLabel;

	public UILabel mpBacteriaNumberLabel;

	public UISprite mpBacteriaIcon;

	public LobbyPlayerGeneItem[] geneItems;

	public void Populate(IGame.GameType gameType, int playerId, IPlayerInfo player, List<Disease.EDiseaseType> possibleDiseases, List<Gene> possibleGenes)
	{
		// The rating label is always cleared; no rating value is written anywhere in this method.
		mpRatingLabel.text = "";
		if (gameType == IGame.GameType.CoopMP)
		{
			mpGamesPlayedLabel.text = player.playerStats.MP_Coop_GamesPlayed.ToString();
			mpGamesWonLabel.text = player.playerStats.MP_Coop_GamesWon.ToString();
			// Co-op games cannot be drawn, so a dash replaces a count.
			mpGamesDrawnLabel.text = "-";
		}
		if (gameType == IGame.GameType.VersusMP)
		{
			mpGamesPlayedLabel.text = player.playerStats.MP_GamesPlayed.ToString();
			mpGamesWonLabel.text = player.playerStats.MP_GamesWon.ToString();
			mpGamesDrawnLabel.text = player.playerStats.MP_GamesDrawn.ToString();
		}
		List<DiseaseStat> diseaseStats = new List<DiseaseStat>();
		foreach (Disease.EDiseaseType possibleDisease in possibleDiseases)
		{
			// Each mode reads its own set of counters, and disease types not matched by a case are
			// left out of the list.
			switch (gameType)
			{
			case IGame.GameType.CoopMP:
				switch (possibleDisease)
				{
				case Disease.EDiseaseType.BACTERIA:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Coop_DISEASE_BACTERIA
					});
					break;
				case Disease.EDiseaseType.VIRUS:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Coop_DISEASE_VIRUS
					});
					break;
				case Disease.EDiseaseType.BIO_WEAPON:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Coop_DISEASE_BIO_WEAPON
					});
					break;
				case Disease.EDiseaseType.FUNGUS:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Coop_DISEASE_FUNGUS
					});
					break;
				case Disease.EDiseaseType.PARASITE:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Coop_DISEASE_PARASITE
					});
					break;
				}
				break;
			case IGame.GameType.VersusMP:
				switch (possibleDisease)
				{
				case Disease.EDiseaseType.BACTERIA:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Disease_BACTERIA
					});
					break;
				case Disease.EDiseaseType.BIO_WEAPON:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Disease_BIO_WEAPON
					});
					break;
				case Disease.EDiseaseType.VIRUS:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Disease_VIRUS
					});
					break;
				case Disease.EDiseaseType.FUNGUS:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Disease_FUNGUS
					});
					break;
				case Disease.EDiseaseType.PARASITE:
					diseaseStats.Add(new DiseaseStat
					{
						diseaseType = possibleDisease,
						useCount = player.playerStats.MP_Disease_PARASITE
					});
					break;
				}
				break;
			}
		}
		// Sorts by use count, highest first, so diseaseStats[0] is the most used.
		diseaseStats.Sort((DiseaseStat gs1, DiseaseStat gs2) => gs2.useCount.CompareTo(gs1.useCount));
		DiseaseStat diseaseStat = diseaseStats[0];
		// After the descending sort, a zero at the top means every disease has zero uses, so the
		// BACTERIA entry is shown instead.
		if (diseaseStat.useCount == 0)
		{
			diseaseStat = diseaseStats.Find((DiseaseStat _d) => _d.diseaseType == Disease.EDiseaseType.BACTERIA);
		}
		mpBacteriaLabel.text = CGameManager.GetDiseaseNameLoc(diseaseStat.diseaseType);
		mpBacteriaNumberLabel.text = diseaseStat.useCount.ToString();
		// Player index 1 gets the "_P2" sprite variant; for example, index 0 uses the base sprite
		// name unchanged.
		mpBacteriaIcon.spriteName = CGameManager.GetDiseaseSprite(diseaseStat.diseaseType) + ((playerId == 1) ? "_P2" : "");
		List<GeneStat> geneStats = new List<GeneStat>();
		foreach (Gene possibleGene in possibleGenes)
		{
			int value = 0;
			// The stat key adds "Coop_" only in co-op, so a gene with id g reads "GENE_Coop_g" in
			// co-op and "GENE_g" in versus.
			Steamworks.SteamUserStats.GetUserStat((player as CPlayerInfoSteam).steamID, "GENE_" + ((gameType == IGame.GameType.CoopMP) ? "Coop_" : "") + possibleGene.id, out value);
			// Stored values are one higher than the use count: a value of 3 becomes a count of 2,
			// while 0 or 1 adds no entry.
			if (value > 1)
			{
				geneStats.Add(new GeneStat
				{
					gene = possibleGene,
					useCount = value - 1
				});
			}
		}
		for (int i = 0; i < geneStats.Count; i++)
		{
			Debug.Log("geneStats[" + i + "]:" + geneStats[i].gene.id + ", count:" + geneStats[i].useCount);
		}
		geneStats.Sort((GeneStat gs1, GeneStat gs2) => gs2.useCount.CompareTo(gs1.useCount));
		// Slots are filled in rank order, so slot 0 gets the most used gene; slots past the number
		// of ranked genes are hidden.
		for (int j = 0; j < geneItems.Length; j++)
		{
			LobbyPlayerGeneItem lobbyPlayerGeneItem = geneItems[j];
			if (j < geneStats.Count)
			{
				lobbyPlayerGeneItem.Refresh(geneStats[j].gene, playerId);
			}
			else
			{
				lobbyPlayerGeneItem.gameObject.SetActive(false);
			}
		}
	}
}

/// <summary>
/// Holds one disease type and its use count so the offered diseases can be ranked.
/// </summary>
public class DiseaseStat
{
	public Disease.EDiseaseType diseaseType;

	public int useCount;
}

/// <summary>
/// Holds one gene and its use count so the genes can be ranked and assigned to slots.
/// </summary>
public class GeneStat
{
	public Gene gene;

	public int useCount;
}
