/*
 * Reads the action table of StreamingAssets/Config/config.tsv. The text holds a "#costs" block and
 * a "#gives" block; each starts with a header line naming the tab-separated columns (name food
 * wood stone gem worker fireman wizard humorist time), then one row per action. Cells are matched
 * to ODActionResources properties by their column name. Blank lines are skipped.
 */
using System.Collections.Generic;
using System.Reflection;

namespace TimeManagerEngine
{
	public class ConfigData
	{
		public ODActionResourcesData costs;
		public ODActionResourcesData gives;
	}

	public static class ConfigParser
	{
		public static ConfigData GetConfigData(string text)
		{
			ConfigData data = new ConfigData();
			ODActionResourcesData block = null;
			string[] header = null;
			foreach (string rawLine in text.Split('\n'))
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Trim().Length == 0)
				{
					continue;
				}
				if (line.StartsWith("#"))
				{
					block = new ODActionResourcesData();
					block.actions_resources = new List<ODActionResources>();
					if (line.Trim() == "#costs")
					{
						data.costs = block;
					}
					else
					{
						data.gives = block;
					}
					header = null;
					continue;
				}
				string[] cells = line.Split('\t');
				if (header == null)
				{
					header = cells;
					continue;
				}
				ODActionResources row = new ODActionResources();
				for (int i = 0; i < header.Length && i < cells.Length; i++)
				{
					PropertyInfo column = typeof(ODActionResources).GetProperty(header[i].Trim());
					column.SetValue(row, column.PropertyType == typeof(string) ? (object)cells[i].Trim() : int.Parse(cells[i]), null);
				}
				block.actions_resources.Add(row);
			}
			return data;
		}
	}
}
