using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Game.Rami
{
	/// <summary>
	/// A player bought back in. Keys: "i" the player's id, "t" the total points given back to him.
	/// </summary>
	public class BuybackMessage
	{
		public BuybackMessage(ISFSObject data)
		{
			BuybackPlayerId = (sbyte)data.GetByte("i");
			Point = data.GetShort("t");
		}

		public sbyte BuybackPlayerId {
			get;
			private set;
		}

		public short Point {
			get;
			private set;
		}
	}
}
