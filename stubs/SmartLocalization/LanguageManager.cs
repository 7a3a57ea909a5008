// A small working replacement of the SmartLocalization library: key=value language files read from Localization/<code>.txt.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
	}

	public class LanguageManager : MonoBehaviour
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		// Made on first use (and again once its object was destroyed), with en-GB loaded.
		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
					instance.ChangeLanguage("en-GB");
				}
				return instance;
			}
		}

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }
		public string LoadedLanguage => CurrentlyLoadedCulture?.languageCode;

		// Loads Localization/<code>.txt beside the assembly: one key=value a line, '#' starts a comment.
		public void ChangeLanguage(string code)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Localization", code + ".txt");
			if (!File.Exists(path)) { Debug.LogError("LanguageManager: no language file " + path); return; }
			var loaded = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (line.Trim().Length == 0 || line.StartsWith("#") || eq < 0) continue;
				loaded[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
			texts = loaded;
			CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = code };
		}

		public bool HasKey(string key) => texts.ContainsKey(key);
		public string GetTextValue(string key) => texts.TryGetValue(key, out string v) ? v : null;
	}
}
