using System;
using System.IO;
using UnityEngine;

namespace Com.Obdalio.Utils
{
	public static class FileUtils
	{
		public static void CreateDirectory(string path)
		{
			Directory.CreateDirectory(path);
		}

		public static bool Exist(string path)
		{
			return File.Exists(path);
		}

		/// <summary>
		/// Writes the texture as a PNG file named name in the directory.
		/// </summary>
		public static void CreateFile(string directory, string name, Texture2D texture)
		{
			Directory.CreateDirectory(directory);
			File.WriteAllBytes(PathHelper.Combine(directory, name), texture.EncodeToPNG());
		}

		/// <summary>
		/// Reads a PNG file into a texture; the callback gets null when the file cannot be read.
		/// </summary>
		public static void ReadTexture(string path, Action<Texture2D> callback)
		{
			Texture2D texture = null;
			try
			{
				byte[] bytes = File.ReadAllBytes(path);
				texture = new Texture2D(2, 2);
				if (!texture.LoadImage(bytes))
				{
					texture = null;
				}
			}
			catch (IOException)
			{
				texture = null;
			}
			if (callback != null)
			{
				callback(texture);
			}
		}
	}
}
