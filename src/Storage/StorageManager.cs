using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Com.Obdalio.Storage
{
	/// <summary>
	/// Keeps values across runs, one file a key under Application.persistentDataPath/Storage.
	/// </summary>
	public static class StorageManager
	{
		private const string FOLDER = "Storage";

		private static string GetPath(StorageKey key)
		{
			return Path.Combine(Application.persistentDataPath, FOLDER, key.ToString());
		}

		public static void Save<T>(StorageKey key, T value)
		{
			string path = GetPath(key);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The stored value, or defaultValue when the key was never saved or holds no value of
		/// type T.
		/// </summary>
		public static T Load<T>(StorageKey key, T defaultValue)
		{
			string path = GetPath(key);
			if (!File.Exists(path))
			{
				return defaultValue;
			}
			string text = File.ReadAllText(path);
			try
			{
				if (typeof(T).IsEnum)
				{
					return (T)Enum.Parse(typeof(T), text);
				}
				return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return defaultValue;
			}
			catch (ArgumentException)
			{
				return defaultValue;
			}
			catch (OverflowException)
			{
				return defaultValue;
			}
		}

		public static bool HasKey(StorageKey key)
		{
			return File.Exists(GetPath(key));
		}
	}
}
