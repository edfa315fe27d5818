using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Table
{
	/// <summary>
	/// UpdateTableInfo. Keys: "j" the pot.
	/// </summary>
	public class UpdateInfoMessage
	{
		public UpdateInfoMessage(ISFSObject data)
		{
			Jackpot = data.GetInt("j");
		}

		public int Jackpot {
			get;
			private set;
		}
	}
}
