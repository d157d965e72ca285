using System.Collections.Generic;

/// <summary>The category tags a scenario can carry: those of the community scenarios' list.</summary>
public static class CSCategoryTags
{
	public static readonly List<string> categoryTags = CustomScenarioMetadata.CategoryTags;
}
