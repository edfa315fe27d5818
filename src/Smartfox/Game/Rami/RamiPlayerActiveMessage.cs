using Sfs2X.Entities.Data;
using Com.Obdalio.Utils;
using Com.Obdalio.Smartfox.Game.Common;
namespace Com.Obdalio.Smartfox.Game.Rami
{
	/// <summary>
	/// Adds the list of actions the active player may take. It stays null when key "a" is missing.
	/// </summary>
	public class RamiPlayerActiveMessage : PlayerActiveMessage
	{
		public RamiPlayerActiveMessage(ISFSObject data) : base(data)
		{
			if (data.ContainsKey("a")){
				AbleActions = ArrayUtils.GetSByteArray(data, "a");
			}
		}
		/// <summary>
		/// List action player can take
		/// One of value in PlayerAction
		/// refers to GlobalManager.GameManager.AbleActions
		/// </summary>
		public sbyte[] AbleActions {
			get;
			private set;
		}
	}
}
