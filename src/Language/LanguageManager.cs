using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Obdalio.Language
{
	/// <summary>
	/// Gives the game's texts by key from the strings file of its locale, a TextAsset under
	/// Resources at "Language/" + locale, one KEY=text a line.
	/// </summary>
	public class LanguageManager
	{
		public static readonly LanguageManager Instance = new LanguageManager();

		private const string FOLDER = "Language/";
		private const string DEFAULT_LOCALE = "fr_FR";

		private Dictionary<string, string> _texts;
		private string _locale = DEFAULT_LOCALE;

		/// <summary>
		/// Raised after the texts of another locale are loaded; views showing texts refresh them.
		/// </summary>
		public event EventHandler ChangeLanguageHandler;

		private LanguageManager()
		{
		}

		/// <summary>
		/// The text of the key; a key the file lacks gives the key itself.
		/// </summary>
		public string Get(string key)
		{
			if (_texts == null)
			{
				_texts = Load(_locale);
			}
			string text;
			if (key != null && _texts.TryGetValue(key, out text))
			{
				return text;
			}
			Debug.LogWarning("LanguageManager: no text for key " + key);
			return key;
		}

		/// <summary>
		/// The locale of the texts in use, as "fr_FR".
		/// </summary>
		public string GetLocaleInLocal()
		{
			return _locale;
		}

		/// <summary>
		/// Loads the texts of the locale and tells the views.
		/// </summary>
		public void ChangeLanguage(string locale)
		{
			_locale = locale;
			_texts = Load(locale);
			OnChangeLanguage();
		}

		protected virtual void OnChangeLanguage()
		{
			if (ChangeLanguageHandler != null)
			{
				ChangeLanguageHandler(this, EventArgs.Empty);
			}
		}

		private static Dictionary<string, string> Load(string locale)
		{
			Dictionary<string, string> texts = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>(FOLDER + locale);
			if (asset == null)
			{
				Debug.LogError("LanguageManager: no strings file for locale " + locale);
				return texts;
			}
			string[] lines = asset.text.Split('\n');
			foreach (string rawLine in lines)
			{
				string line = rawLine.TrimEnd('\r');
				if (line.Length == 0 || line[0] == '#')
				{
					continue;
				}
				int separator = line.IndexOf('=');
				if (separator <= 0)
				{
					continue;
				}
				texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
			}
			return texts;
		}
	}
}
