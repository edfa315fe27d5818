// Stand-in for the game server's tables (other people's program): a table's settings and seats, and
// the table data the client reads (keys of TableManager/RamiTableManager, PlayerInformationMessage,
// Table). It seats and unseats players and bots; its game, while one runs, is a TableGame.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Com.Obdalio.ServerOffline;

namespace Servers
{
	public class ServerTable
	{
		public ServerTable(int id, byte variant, int bet, int maxPoints, bool isTraining, bool isSpecial, string password)
		{
			IsSpecial = isSpecial;
			Id = id;
			Variant = variant;
			Bet = bet;
			MaxPoints = maxPoints;
			IsTraining = isTraining;
			Password = password ?? string.Empty;
			Seats = new Seat[variant];
			for (int i = 0; i < variant; i++)
			{
				Seats[i] = new Seat((sbyte)i);
			}
		}

		public int Id { get; private set; }
		/// <summary>The number of seats (RamiGameVariant's value).</summary>
		public byte Variant { get; private set; }
		public int Bet { get; private set; }
		public int MaxPoints { get; private set; }
		public bool IsTraining { get; private set; }
		/// <summary>An arena table.</summary>
		public bool IsSpecial { get; private set; }
		public string Password { get; private set; }
		public Seat[] Seats { get; private set; }
		/// <summary>The seat id of the table's creator.</summary>
		public sbyte CreatorId { get; set; }
		/// <summary>The running game; null when none runs.</summary>
		public TableGame Game { get; set; }
		/// <summary>
		/// The cards of the next deal in place of a shuffled deck (the hands seat by seat, the first
		/// discard, then the stock, drawn from its end), as RamiServerOffline.NextDeck; a run that
		/// needs a known deal sets it.
		/// </summary>
		public List<string> NextDeck { get; set; }

		/// <summary>Each seated player or bot has paid the bet into the pot.</summary>
		public int Pot
		{
			get { return Bet * Seats.Count(seat => !seat.IsFree); }
		}

		public bool HasFreeSeat
		{
			get { return Seats.Any(seat => seat.IsFree); }
		}

		public bool HasUser
		{
			get { return Seats.Any(seat => seat.User != null); }
		}

		public Seat FindSeat(ServerUser user)
		{
			return Seats.FirstOrDefault(seat => seat.User == user);
		}

		public Seat FreeSeat()
		{
			return Seats.FirstOrDefault(seat => seat.IsFree);
		}

		/// <summary>The answer to create, play now, join and replay, for the player on that seat.</summary>
		public ISFSObject JoinData(Seat me)
		{
			ISFSObject data = new SFSObject();
			data.PutInt("i", Id);
			data.PutBool("t", IsTraining);
			data.PutBool("s", IsSpecial);
			data.PutByte("o", (byte)CreatorId);
			data.PutInt("pt", Pot);
			data.PutByte("me", (byte)me.Id);
			ISFSArray players = new SFSArray();
			foreach (Seat seat in Seats)
			{
				if (!seat.IsFree)
				{
					players.AddSFSObject(seat.PlayerData());
				}
			}
			data.PutSFSArray("pl", players);
			data.PutInt("j", Bet);
			data.PutInt("l", Bet);
			data.PutInt("m", MaxPoints);
			data.PutInt("w", Bet * Variant);
			data.PutByte("v", Variant);
			return data;
		}

		/// <summary>The table as the lobby lists it.</summary>
		public ISFSObject ListData()
		{
			ISFSObject data = new SFSObject();
			data.PutInt("i", Id);
			data.PutByte("v", Variant);
			data.PutInt("b", Bet);
			data.PutBool("pw", Password.Length > 0);
			data.PutUtfStringArray("n", Seats.Select(seat => seat.IsFree ? string.Empty : seat.Name).ToArray());
			return data;
		}

		public class Seat
		{
			public Seat(sbyte id)
			{
				Id = id;
			}

			public sbyte Id { get; private set; }
			public ServerUser User { get; set; }
			/// <summary>The bot's name when a bot sits here.</summary>
			public string BotName { get; set; }

			public bool IsFree
			{
				get { return User == null && BotName == null; }
			}

			public string Name
			{
				get { return User != null ? User.Account.Profile.Name : BotName; }
			}

			/// <summary>A player's data; a bot's carries no account id.</summary>
			public ISFSObject PlayerData()
			{
				ISFSObject data = new SFSObject();
				data.PutByte(PlayerInformationMessage.POSITION, (byte)Id);
				data.PutUtfString(PlayerInformationMessage.USER_FIRST_NAME, Name);
				if (User != null)
				{
					data.PutInt(PlayerInformationMessage.USER_ACCOUNT_ID, User.Account.Profile.Id);
					data.PutInt(PlayerInformationMessage.NPC_NEW_AVATAR, User.Account.Profile.Avatar);
				}
				return data;
			}
		}
	}
}
