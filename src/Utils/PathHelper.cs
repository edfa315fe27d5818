/*
 * Joins a directory and a name with Path.Combine; a rooted name replaces the directory.
 */
using System.IO;

namespace Com.Obdalio.Utils
{
	public static class PathHelper
	{
		public static string Combine(string path, string name)
		{
			return Path.Combine(path, name);
		}
	}
}
