/*
 * Returns the player-facing text for a key. The table is StreamingAssets/Localization/strings.txt,
 * a UTF-8 file of key<TAB>text lines, read on the first lookup. An unknown key comes back as is.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TimeManagerEngine
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> strings;

		public static string GetLocalizedString(string key)
		{
			if (strings == null)
			{
				strings = new Dictionary<string, string>();
				foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Localization/strings.txt")))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
					{
						strings[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			string text;
			return strings.TryGetValue(key, out text) ? text : key;
		}
	}
}
