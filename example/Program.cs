// The console host: does Unity's part (scenes, prefabs, frames), starts the server stand-ins unless
// run with --offline, loads Intro, then runs one command a line from standard input:
// click NAME, type NAME TEXT, wait SECONDS, screen, quit. The screen goes to standard output, the
// logs to standard error. The stored token (under Application.persistentDataPath) and the servers'
// accounts are kept beside the program, so a second run logs in by itself.
using System;
using System.Globalization;
using UnityEngine;
using Servers;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			if (Array.IndexOf(args, "--offline") < 0)
			{
				ServerHost.Start();
			}
			Scenes.Register();
			Host.LoadScene("Intro");
			Host.AdvanceSeconds(1f);

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0)
				{
					continue;
				}
				switch (parts[0])
				{
					case "click":
						Host.Click(parts.Length > 1 ? parts[1] : string.Empty);
						Host.AdvanceSeconds(1f);
						break;
					case "type":
						Host.Type(parts.Length > 1 ? parts[1] : string.Empty, parts.Length > 2 ? parts[2] : string.Empty);
						Host.AdvanceSeconds(1f);
						break;
					case "wait":
						Host.AdvanceSeconds(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
						break;
					case "screen":
						Console.Out.Write(Host.DumpScreen());
						Console.Out.WriteLine();
						break;
					case "quit":
						return;
					default:
						Console.Error.WriteLine("Unknown command: " + line);
						break;
				}
			}
		}
	}
}
