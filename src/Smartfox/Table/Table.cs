using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Table
{
	/// <summary>
	/// A table of the lobby's list. Keys: "i" its id, "v" the variant, "b" the bet, "pw" whether it
	/// has a password, "n" the names on its seats by seat ("" for a free seat).
	/// </summary>
	public class Table
	{
		public Table(ISFSObject data)
		{
			Id = data.GetInt("i");
			Variant = data.GetByte("v");
			Bet = data.GetInt("b");
			HasPassword = data.GetBool("pw");
			PlayerNames = data.GetUtfStringArray("n");
		}

		public int Id {
			get;
			private set;
		}

		public int Variant {
			get;
			private set;
		}

		public int Bet {
			get;
			private set;
		}

		public bool HasPassword {
			get;
			private set;
		}

		public string[] PlayerNames {
			get;
			private set;
		}
	}
}
