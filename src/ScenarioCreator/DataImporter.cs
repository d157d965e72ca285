/// <summary>Names in the creator's data files (snake case, as DataExporter writes them) as the members they stand for.</summary>
public class DataImporter
{
	/// <summary>"all_infected" gives "allInfected": each letter after an underscore is upper-cased and the underscores go.</summary>
	public static string ConvertParameterName(string name)
	{
		string[] parts = name.Split('_');
		string result = parts[0];
		for (int i = 1; i < parts.Length; i++)
		{
			if (parts[i].Length > 0)
			{
				result += char.ToUpper(parts[i][0]) + parts[i].Substring(1);
			}
		}
		return result;
	}
}
