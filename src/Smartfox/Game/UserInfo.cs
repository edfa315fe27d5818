using Sfs2X.Entities.Data;
using Com.Obdalio.ServerOffline;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.Smartfox.Game
{
	/// <summary>
	/// Who sits on a seat: account id (0 for an NPC), name and avatar.
	/// </summary>
	public class UserInfo
	{
		public int AccountId;
		public string Name;
		public int Avatar;

		/// <summary>
		/// A player's data as the server (or the offline server, for an NPC) sends it, with the
		/// keys of PlayerInformationMessage.
		/// </summary>
		public static UserInfo Parse(ISFSObject data)
		{
			UserInfo info = new UserInfo();
			info.Name = data.GetUtfString(PlayerInformationMessage.USER_FIRST_NAME);
			if (data.ContainsKey(PlayerInformationMessage.USER_ACCOUNT_ID)) {
				info.AccountId = data.GetInt(PlayerInformationMessage.USER_ACCOUNT_ID);
			}
			if (data.ContainsKey(PlayerInformationMessage.NPC_NEW_AVATAR)) {
				info.Avatar = data.GetInt(PlayerInformationMessage.NPC_NEW_AVATAR);
			}
			return info;
		}

		public static UserInfo Parse(Profile profile)
		{
			UserInfo info = new UserInfo();
			info.AccountId = profile.Id;
			info.Name = profile.Name;
			info.Avatar = profile.Avatar;
			return info;
		}

		public static UserInfo Parse(RamiGameEndMessage.PlayerInfo player)
		{
			UserInfo info = new UserInfo();
			info.AccountId = player.AccountId;
			info.Name = player.Name;
			info.Avatar = player.Avatar;
			return info;
		}
	}
}
