using Sfs2X.Entities.Data;
using Com.Obdalio.Utils;

namespace Com.Obdalio.Smartfox.Game.Rami
{
	/// <summary>
	/// GameEnd. Keys: "n" names, "ai" account ids (0 for an NPC), "av" avatars, "pi" player ids
	/// (byte array), one entry a player; "w" the winners' ids (byte array); "c" credits won,
	/// "ne" new elos and "oe" old elos, indexed by player id.
	/// </summary>
	public class RamiGameEndMessage
	{
		public RamiGameEndMessage(ISFSObject data)
		{
			string[] names = data.GetUtfStringArray("n");
			int[] accountIds = data.GetIntArray("ai");
			int[] avatars = data.GetIntArray("av");
			sbyte[] playerIds = ArrayUtils.GetSByteArray(data, "pi");
			PlayersInfo = new PlayerInfo[names.Length];
			for (int i = 0; i < names.Length; i++) {
				PlayersInfo[i] = new PlayerInfo(playerIds[i], accountIds[i], names[i], avatars[i]);
			}
			Winners = ArrayUtils.GetSByteArray(data, "w");
			CreditWins = data.GetIntArray("c");
			NewElos = data.GetIntArray("ne");
			OldElos = data.GetIntArray("oe");
		}

		public PlayerInfo[] PlayersInfo {
			get;
			private set;
		}

		public sbyte[] Winners {
			get;
			private set;
		}

		public int[] CreditWins {
			get;
			private set;
		}

		public int[] NewElos {
			get;
			private set;
		}

		public int[] OldElos {
			get;
			private set;
		}

		public class PlayerInfo
		{
			public PlayerInfo(sbyte playerId, int accountId, string name, int avatar)
			{
				PlayerId = playerId;
				AccountId = accountId;
				Name = name;
				Avatar = avatar;
			}

			public sbyte PlayerId {
				get;
				private set;
			}

			public int AccountId {
				get;
				private set;
			}

			public string Name {
				get;
				private set;
			}

			public int Avatar {
				get;
				private set;
			}
		}
	}
}
