using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Game.Common
{
	/// <summary>
	/// A turn changes hands. Keys: "i" the active player's id.
	/// </summary>
	public class PlayerActiveMessage
	{
		public PlayerActiveMessage(ISFSObject data)
		{
			PlayerId = (sbyte)data.GetByte("i");
		}

		public sbyte PlayerId {
			get;
			private set;
		}
	}
}
