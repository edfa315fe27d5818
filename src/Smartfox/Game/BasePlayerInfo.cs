using Sfs2X.Entities.Data;
using Com.Obdalio.ServerOffline;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.Smartfox.Game
{
	/// <summary>
	/// One seat of the table. PlayerId is the seat's id at the table (-1 for a seat not in use); it
	/// stays when the player leaves, so the next one to join that id takes the seat.
	/// </summary>
	public class BasePlayerInfo
	{
		public BasePlayerInfo()
		{
			PlayerId = -1;
		}

		public sbyte PlayerId {
			get;
			set;
		}

		public bool HasData {
			get;
			private set;
		}

		/// <summary>
		/// True for a player whose data carries no account id: an NPC offline, a bot online.
		/// </summary>
		public bool IsNPC {
			get;
			private set;
		}

		public UserInfo UserInfoData {
			get;
			private set;
		}

		public void Parse(ISFSObject data)
		{
			UserInfoData = UserInfo.Parse(data);
			IsNPC = !data.ContainsKey(PlayerInformationMessage.USER_ACCOUNT_ID);
			HasData = true;
		}

		public void Parse(Profile profile)
		{
			UserInfoData = UserInfo.Parse(profile);
			IsNPC = false;
			HasData = true;
		}

		public void ParseDefault(string name, Gender gender)
		{
			UserInfoData = new UserInfo();
			UserInfoData.Name = name;
			IsNPC = false;
			HasData = true;
		}

		/// <summary>
		/// Empties the seat; its PlayerId stays.
		/// </summary>
		public virtual void Reset()
		{
			HasData = false;
			IsNPC = false;
			UserInfoData = null;
		}

		/// <summary>
		/// Clears what belongs to the current round.
		/// </summary>
		public virtual void ResetGameData()
		{
		}
	}
}
