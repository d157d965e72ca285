using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the scenes (the game's and the Scenario Creator's Main) give parts the components the code
/// asks of them besides their field's type.
/// </summary>
public static class ScenePartComponents
{
	/// <summary>
	/// Gives the parts named in the table (owner class, its fields comma-separated, the component
	/// classes each of those parts holds too), in the scene's top objects and their templates, their
	/// components in the table's order.
	/// </summary>
	public static void Add(string[,] table, Dictionary<string, GameObject> objects, Func<string, Type> findClass)
	{
		for (int i = 0; i < table.GetLength(0); i++)
		{
			Type owner = findClass(table[i, 0]);
			foreach (KeyValuePair<string, GameObject> pair in objects)
			{
				if (pair.Key.IndexOf('/') >= 0)
				{
					continue;
				}
				foreach (Component component in pair.Value.GetComponentsInChildren(owner, true))
				{
					foreach (string field in table[i, 1].Split(','))
					{
						object value = owner.GetField(field).GetValue(component);
						GameObject part = value as GameObject ?? ((Component)value).gameObject;
						foreach (string className in table[i, 2].Split(','))
						{
							part.AddComponent(findClass(className));
						}
					}
				}
			}
		}
	}
}
