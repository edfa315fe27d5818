using System;
using Com.Obdalio.Config;

namespace Com.Obdalio.Data
{
	/// <summary>
	/// State shared by the whole client: its configuration, its version, whether an account is
	/// logged in, and the totem status.
	/// </summary>
	public class Model
	{
		public static readonly Model Instance = new Model();

		public event EventHandler TotemStatusChangedHandler;

		private Model()
		{
			GameConfiguration = new RamiGameConfig();
			AppVersion = new TrackedBundleVersion().current.version;
		}

		public GameConfig GameConfiguration { get; private set; }

		public string AppVersion { get; private set; }

		public bool HasLogin { get; set; }

		public TotemStatus Totem { get; }
	}
}
