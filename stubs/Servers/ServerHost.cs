// Stand-in for the game's servers (other people's programs): the entry point the example host and
// the tests call to run the game server and the web service in process, where the client finds
// them: the web service and the image host under GameConfig's WebServiceHost and ImageHost (through
// the Unity stand-in's web handlers), the game server under GameConfig's SmartfoxHost and
// SmartfoxPort (through the Sfs2X stand-in's server registry). No game logic of ours.
//
//   ServerHost.Start();                 // seed: ServerHost.SeedPath
//   ServerHost.StopGameServer();        // the client sees its connection go; StartGameServer() brings it back
//   PlayerSession other = ServerHost.OpenSession();   // another player, driven by the run
//   ServerHost.Stop();
using System;
using System.IO;
using UnityEngine;
using Sfs2X.InProcess;
using Com.Obdalio.Config;
using Com.Obdalio.Data;

namespace Servers
{
	public static class ServerHost
	{
		/// <summary>Environment variable naming the seed file in place of seed.json.</summary>
		private const string SeedPathVariable = "RAMI_SERVERS_SEED";
		/// <summary>Environment variable naming the account store file; empty keeps the accounts in memory only.</summary>
		private const string AccountStorePathVariable = "RAMI_SERVERS_ACCOUNTS";

		private static WebService _webService;
		private static bool _isGameServerRunning;

		static ServerHost()
		{
			SeedPath = Environment.GetEnvironmentVariable(SeedPathVariable)
				?? Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location), "seed.json");
			AccountStorePath = Environment.GetEnvironmentVariable(AccountStorePathVariable)
				?? Path.Combine(AppContext.BaseDirectory, "ServerData", "accounts.json");
		}

		/// <summary>The seed data file Start reads when given none (default: seed.json beside this assembly).</summary>
		public static string SeedPath { get; set; }

		/// <summary>
		/// Where the guest accounts the web service creates are kept across runs, so that a stored
		/// token still logs in next time; null or empty keeps them in memory only.
		/// </summary>
		public static string AccountStorePath { get; set; }

		/// <summary>The shared state of the running servers; null while stopped.</summary>
		public static ServerState State { get; private set; }

		public static GameServer GameServer { get; private set; }

		/// <summary>Starts the web service, the image host and the game server from the seed at SeedPath.</summary>
		public static void Start()
		{
			Stop();
			GameConfig config = Model.Instance.GameConfiguration;
			State = ServerState.Load(SeedPath, AccountStorePath);
			_webService = new WebService(State, config.WebServiceHost);
			// While stopped, the handlers answer nothing (the client sees a failed request).
			Host.RegisterWebHandler(config.WebServiceHost, request => _webService == null ? null : _webService.Handle(request));
			Host.RegisterWebHandler(config.ImageHost, request => _webService == null ? null : ImageService.Handle(request));
			GameServer = new GameServer(State);
			Host.Ticked += GameServer.Tick;
			StartGameServer();
		}

		public static void Stop()
		{
			if (State == null)
			{
				return;
			}
			StopGameServer();
			Host.Ticked -= GameServer.Tick;
			State = null;
			GameServer = null;
			_webService = null;
		}

		/// <summary>Registers the game server again (after StopGameServer): connections succeed again.</summary>
		public static void StartGameServer()
		{
			GameConfig config = Model.Instance.GameConfiguration;
			SmartFoxServerRegistry.Register(config.SmartfoxHost, config.SmartfoxPort, GameServer);
			_isGameServerRunning = true;
		}

		/// <summary>
		/// Closes every connection from the server's side and refuses new ones: each client sees its
		/// connection go and its attempts to come back fail until StartGameServer.
		/// </summary>
		public static void StopGameServer()
		{
			if (!_isGameServerRunning)
			{
				return;
			}
			GameConfig config = Model.Instance.GameConfiguration;
			SmartFoxServerRegistry.Unregister(config.SmartfoxHost, config.SmartfoxPort);
			GameServer.Stop();
			_isGameServerRunning = false;
		}

		/// <summary>
		/// Another player's session on the game server, logged in with the account of that token, or
		/// with a new guest account when none is given.
		/// </summary>
		public static PlayerSession OpenSession(string token = null)
		{
			ServerAccount account = token == null ? State.CreateGuest() : State.FindByToken(token);
			if (account == null)
			{
				throw new ArgumentException("No account has the token " + token, "token");
			}
			return new PlayerSession(account);
		}
	}
}
