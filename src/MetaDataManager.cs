/*
 * Parses comma-separated key:value pairs into a dictionary, returning null for null or empty
 * input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MetaDataManager {
	public static IDictionary<string, string> StringToMetaData(string metaDataStr) {
		if (string.IsNullOrEmpty (metaDataStr)) {
			return null;
		}
		string[] keyValStrings = metaDataStr.Split (',');
		if (keyValStrings.Length == 0) {
			return null;
		}
		IDictionary<string, string> metaData = new Dictionary<string, string> ();
		foreach (string keyValString in keyValStrings) {
			string[] keyValPair = keyValString.Split (':');
			// Entries without exactly one colon are skipped and a repeated key keeps its last
			// value; "a:1,b:2:3,a:4" gives {a:4}.
			if (keyValPair.Length == 2) {
				metaData [keyValPair[0].Replace(System.Environment.NewLine,"")] = keyValPair[1];
			}
		}
		return metaData;
	}
}
