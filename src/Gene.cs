using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gene chosen before a game (one per category): it modifies the disease from the start.
/// Genes are read from the id-block files Data/Genes/genes, Data/Multiplayer/Genes/genes and
/// Data/Cooperative/Genes/genes with LoadGenes.
/// </summary>
public class Gene
{
	public enum EGeneCategory
	{
		NONE,
		dna,
		mutation,
		travel,
		environmental,
		evolve,
		zombie,
		simian1,
		simian2,
		blood,
		flight,
		shadow,
		cure_abilities,
		cure_country,
		cure_operation,
		cure_quarantine,
		cure_transmission
	}

	public string id;

	/// <summary>Localisation key of the name.</summary>
	public string geneName;

	/// <summary>Localisation key of the description.</summary>
	public string geneDescription;

	/// <summary>Sprite of the icon; "_0" is added for a placed gene.</summary>
	public string geneGraphic;

	public EGeneCategory geneCategory;

	// Versus and co-op changes, applied to the disease by ApplyGene.
	public int nexusYouSmashDnaModifier;
	public int nexusOpponentSmashDnaModifier;
	public int nexusBubbleDnaModifier;
	public float nexusBonusTimeModifier;
	public bool tARandomMutations;

	/// <summary>Multiplies the disease's evolve cost multiplier, so 1 leaves it unchanged.</summary>
	public float evolveCostMultiplier = 1f;

	public float bonusNonControlLethalAttack;
	public float bonusNonControlInfectAttack;
	public bool nexusVisibility;

	/// <summary>Non-zero asks for a random start country.</summary>
	public int randomNexusFlag;

	/// <summary>
	/// Every key:value pair of the gene's data as read, keys as written. Values with no field of
	/// their own (the single player stat changes) are read from here.
	/// </summary>
	[DataImporterIgnore]
	public Dictionary<string, string> dataValues = new Dictionary<string, string>();

	public Gene()
	{
	}

	/// <summary>
	/// A gene from its parsed data block. Keys name the fields in any case, with or without
	/// underscores ("gene_name", "geneCategory"). Keys with no field are kept in dataValues only.
	/// </summary>
	public Gene(string id, IDictionary<string, string> values)
	{
		this.id = id;
		if (values != null)
		{
			foreach (KeyValuePair<string, string> pair in values)
			{
				dataValues[pair.Key] = pair.Value;
				DataFields.Set(this, pair.Key, pair.Value, "Gene " + id);
			}
		}
	}

	/// <summary>Cure mode genes (advisors) are Cure genes; every other gene is a Classic one.</summary>
	public IGame.GameType GetGameType()
	{
		if (geneCategory.ToString().StartsWith("cure_"))
		{
			return IGame.GameType.Cure;
		}
		return IGame.GameType.Classic;
	}

	/// <summary>
	/// Reads the genes of an id-block file (through EncodedResources), in file order. Each block is
	/// an unindented "id:" line followed by indented "key:value" lines; '#' starts a comment line.
	/// The first value line gives the name when no name key is present. A missing file gives an
	/// empty list.
	/// </summary>
	public static List<Gene> LoadGenes(string path)
	{
		List<Gene> genes = new List<Gene>();
		TextAsset asset = EncodedResources.Load(path) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Gene data not found: " + path);
			return genes;
		}

		string[] lines = asset.text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
		string blockId = null;
		string firstValue = null;
		Dictionary<string, string> values = null;
		for (int i = 0; i <= lines.Length; i++)
		{
			string line = (i < lines.Length) ? lines[i] : null;
			if (line != null && (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")))
			{
				continue;
			}
			bool header = line == null || !char.IsWhiteSpace(line[0]);
			if (header)
			{
				if (blockId != null)
				{
					Gene gene = new Gene(blockId, values);
					if (string.IsNullOrEmpty(gene.geneName))
					{
						gene.geneName = firstValue;
					}
					genes.Add(gene);
				}
				blockId = null;
				if (line != null)
				{
					string trimmed = line.Trim();
					blockId = trimmed.EndsWith(":") ? trimmed.Substring(0, trimmed.Length - 1).Trim() : trimmed;
					firstValue = null;
					values = new Dictionary<string, string>();
				}
				continue;
			}
			if (blockId == null)
			{
				continue;
			}
			string entry = line.Trim();
			int colon = entry.IndexOf(':');
			if (colon <= 0)
			{
				continue;
			}
			string value = entry.Substring(colon + 1).Trim();
			if (firstValue == null)
			{
				firstValue = value;
			}
			values[entry.Substring(0, colon).Trim()] = value;
		}
		return genes;
	}
}
