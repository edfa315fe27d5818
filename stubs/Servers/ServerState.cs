// Stand-in for the game's servers (other people's programs): the one in-memory state that the
// in-process game server and web service share, seeded from seed.json. The guest accounts the web
// service creates are kept in the account store file (when one is set), so that a later run still
// knows their tokens, as the real web service does. No game logic of ours.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Account;
using Com.Obdalio.WebService.Arena;

namespace Servers
{
	public class ServerState
	{
		private readonly string _accountStorePath;
		private readonly List<ServerAccount> _created;

		private ServerState(SeedData seed, string accountStorePath)
		{
			Seed = seed;
			_accountStorePath = accountStorePath;
			_created = LoadCreated(accountStorePath);
			Accounts = new List<ServerAccount>(seed.Accounts ?? new List<ServerAccount>());
			Accounts.AddRange(_created.Where(account => !Accounts.Exists(seeded => seeded.Profile.Id == account.Profile.Id)));
			foreach (ServerAccount account in Accounts)
			{
				if (account.ArenaAccounts == null)
				{
					account.ArenaAccounts = new List<ArenaAccount>();
				}
			}
		}

		public SeedData Seed { get; private set; }

		/// <summary>Seeded and created accounts.</summary>
		public List<ServerAccount> Accounts { get; private set; }

		public static ServerState Load(string seedPath, string accountStorePath)
		{
			SeedData seed = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(seedPath), WSJson.Options);
			return new ServerState(seed, accountStorePath);
		}

		#region Accounts
		public ServerAccount FindByToken(string token)
		{
			return string.IsNullOrEmpty(token) ? null : Accounts.Find(account => account.Token == token);
		}

		private ServerAccount FindById(int id)
		{
			return Accounts.Find(account => account.Profile.Id == id);
		}

		/// <summary>A new guest account with a new token, as the web service's guest login makes it.</summary>
		public ServerAccount CreateGuest()
		{
			int id = Accounts.Count == 0 ? 2001 : Math.Max(2001, Accounts.Max(account => account.Profile.Id) + 1);
			ServerAccount account = new ServerAccount();
			account.Token = Guid.NewGuid().ToString("N");
			account.Chip = Seed.Guest.Chip;
			account.Profile = new Profile();
			account.Profile.Id = id;
			account.Profile.Name = Seed.Guest.Name + " " + id;
			account.Profile.Avatar = Seed.Guest.Avatar;
			account.Profile.FacebookId = string.Empty;
			account.ArenaAccounts = new List<ArenaAccount>();
			Accounts.Add(account);
			_created.Add(account);
			SaveAccounts();
			return account;
		}

		/// <summary>Writes the created accounts to the account store; called after each change of one.</summary>
		public void SaveAccounts()
		{
			if (string.IsNullOrEmpty(_accountStorePath))
			{
				return;
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(_accountStorePath));
			Directory.CreateDirectory(folder);
			File.WriteAllText(_accountStorePath, JsonSerializer.Serialize(_created, WSJson.Options));
		}

		private static List<ServerAccount> LoadCreated(string accountStorePath)
		{
			if (string.IsNullOrEmpty(accountStorePath) || !File.Exists(accountStorePath))
			{
				return new List<ServerAccount>();
			}
			return JsonSerializer.Deserialize<List<ServerAccount>>(File.ReadAllText(accountStorePath), WSJson.Options) ?? new List<ServerAccount>();
		}
		#endregion

		/// <summary>The account's friends: the seed's friend ids less its own.</summary>
		public List<ServerAccount> GetFriends(ServerAccount account)
		{
			List<ServerAccount> friends = new List<ServerAccount>();
			foreach (int id in Seed.Friends ?? new List<int>())
			{
				ServerAccount friend = FindById(id);
				if (friend != null && friend != account)
				{
					friends.Add(friend);
				}
			}
			return friends;
		}
	}
}
