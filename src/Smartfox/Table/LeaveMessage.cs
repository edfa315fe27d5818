using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Table
{
	/// <summary>
	/// A player was taken off the table (KickTable, or a bot leaving: RamiLeaveBot). Keys: "i" his id.
	/// </summary>
	public class LeaveMessage
	{
		public LeaveMessage(ISFSObject data)
		{
			PlayerId = (sbyte)data.GetByte("i");
		}

		public sbyte PlayerId {
			get;
			private set;
		}
	}
}
