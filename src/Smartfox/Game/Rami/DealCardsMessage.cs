using Sfs2X.Entities.Data;
using Com.Obdalio.Utils;

namespace Com.Obdalio.Smartfox.Game.Rami
{
	/// <summary>
	/// RoundStart. Keys: "c" the receiver's hand (string array), "f" the first card of the discard
	/// pile, "s" the id of the player who starts, "r" the ids still in play (byte array).
	/// </summary>
	public class DealCardsMessage
	{
		public DealCardsMessage(ISFSObject data)
		{
			Cards = data.GetUtfStringArray("c");
			FirstCard = data.GetUtfString("f");
			StartPosition = (sbyte)data.GetByte("s");
			RemainPlayerId = ArrayUtils.GetSByteArray(data, "r");
		}

		public string[] Cards {
			get;
			private set;
		}

		public string FirstCard {
			get;
			private set;
		}

		public sbyte StartPosition {
			get;
			private set;
		}

		public sbyte[] RemainPlayerId {
			get;
			private set;
		}
	}
}
