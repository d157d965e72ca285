using UnityEngine;
using System;
using System.Collections.Generic;

public class RandomNameGenerator : MonoBehaviour {
	public static string lastRandomName = "";

    public static RandomNameGenerator instance;

	public enum NameType {
		None, Prefix, StartWord, Suffix, BothWord, EndWord
	}

	private IDictionary<NameType, List<string>> names = new Dictionary<NameType, List<string>>();

	/// <summary>
	/// Row 0 weights the first word's type and row 1 the second, indexed by NameType order. Each
	/// row sums to 1, so the first word is StartWord 50%, Prefix 30% or BothWord 20%.
	/// </summary>
	private float[][] wordChances = new float[][] {
		new float[] { 0, 0.3f, 0.5f, 0, 0.2f, 0, },
		new float[] { 0, 0, 0, 0.3f, 0.2f, 0.5f, },
	};

	private void Awake() {
        instance = this;
		lastRandomName = "";

		TextAsset nameData = EncodedResources.Load("Data/Game/randomnames.txt");
		if(nameData == null) {
			Debug.LogError("Unable to load random names");
			return;
		}

		ParseRandomNames(nameData.text);
	}

	private void ParseRandomNames(string txt) {
		names.Clear();

		txt = txt.Replace("\r\n", "\n");
		txt = txt.Replace("\r", "\n");

		string[] lines = txt.Split('\n');
		List<string> currentList = null;
		for(int ii = 0; ii < lines.Length; ii++) {
			string line = lines[ii];
			// Skips comments and lines of zero or one character, so a one-letter entry is never
			// loaded.
			if(line.StartsWith("#") || line.Length <= 1) {
				continue;
			}

			// An unindented line names a section as "Type:"; indented lines are entries of the
			// last section that parsed.
			if(!line.StartsWith(" ") && line.Length > 0) {
				int colonIndex = line.IndexOf(":");
				if(colonIndex >= 0) {
					string typeName = line.Substring(0, colonIndex);
					try {
						NameType type = (NameType)Enum.Parse(typeof(NameType), typeName, false);
						currentList = new List<string>();
						names[type] = currentList;
					}
					catch(Exception e) {
						Debug.LogError("Error: " + e);
					}
				}
			}
			else {
				if(currentList != null) {
					// Drops only the first leading character, so entries are indented by exactly
					// one space.
					currentList.Add(line.Substring(1));
				}
			}

		}
	}

	public string GenerateName() {
		NameType[] randomWords = new NameType[2] { NameType.None, NameType.None };

		for(int ii = 0; ii < randomWords.Length; ii++) {
			// Loop through list of random word probabilities and figure out which word type should be chosen
			float total = 0;
			for (int jj = 0; jj < wordChances[ii].Length; jj++) {
				total += wordChances[ii][jj];
			}
			// Picks a weighted type: e.g. with weights 0.3, 0.5, 0.2 and a roll of 0.6, 0.6-0.3 is
			// still positive and 0.3-0.5 goes negative, so index 2 (StartWord) wins.
			float chance = UnityEngine.Random.value * total;
			for (int jj = 0; jj < wordChances[ii].Length; jj++) {
				if (wordChances[ii][jj] > 0) {
					chance -= wordChances[ii][jj];
					if (chance <= 0) {
						randomWords[ii] = (NameType)jj;
						break;
					}
				}
			}
		}

		// Random Word 1
		int charLimit = 20;

		// Throws if a chosen type had no section in the file, or if no entry fits the limit.
		List<string> options = names[randomWords[0]].FindAll(delegate(string a) {
			return a.Length <= charLimit;
		});
		string first = options[UnityEngine.Random.Range(0, options.Count)];

		// The 20-character cap covers the whole name, e.g. a 12-letter first word leaves 8, or 7
		// once the space is counted.
		charLimit -= first.Length;

		// Remove a character if adding a space between words
		if (randomWords[0] != NameType.Prefix && randomWords[1] != NameType.Suffix) {
			charLimit -= 1;
		}

		// Random Word 2 - Remove already added word from possible options
		options = names[randomWords[1]].FindAll(delegate(string a) {
			return (a.Length <= charLimit && a != first);
		});

		// Occasionally there isn't a suitable second word, so just have the first word if there isn't a match
		if(options.Count == 0) {
			lastRandomName = first;
			return lastRandomName;
		}

		string second = options[UnityEngine.Random.Range(0, options.Count)];
		string space = "";
		// If not using Prefix or Suffix, add a space to the name
		if (randomWords[0] != NameType.Prefix && randomWords[1] != NameType.Suffix) {
			space = " ";
		}
		else {
			// Else lowercase the second word
			second = second.Substring(0, 1).ToLowerInvariant() + second.Substring(1);
		}

		lastRandomName = first + space + second;

		return lastRandomName;
	}

}
