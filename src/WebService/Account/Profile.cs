using Sfs2X.Entities.Data;

namespace Com.Obdalio.WebService.Account
{
	/// <summary>
	/// A player's public account data, from the web service (JSON) or the game server (an
	/// SFSObject with the ProfileKey keys).
	/// </summary>
	public class Profile
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public int Avatar { get; set; }
		public string FacebookId { get; set; }
		public bool IsVip { get; set; }
		public bool IsTrial { get; set; }

		public static Profile Parse(ISFSObject data)
		{
			Profile profile = new Profile();
			profile.Id = data.GetInt(ProfileKey.Id);
			profile.Name = data.GetUtfString(ProfileKey.Name);
			profile.Avatar = data.GetInt(ProfileKey.Avatar);
			profile.FacebookId = data.ContainsKey(ProfileKey.FacebookId) ? data.GetUtfString(ProfileKey.FacebookId) : string.Empty;
			profile.IsVip = data.ContainsKey(ProfileKey.IsVip) && data.GetBool(ProfileKey.IsVip);
			profile.IsTrial = data.ContainsKey(ProfileKey.IsTrial) && data.GetBool(ProfileKey.IsTrial);
			return profile;
		}
	}

	/// <summary>
	/// The keys of a profile sent by the game server.
	/// </summary>
	public static class ProfileKey
	{
		public const string Id = "id";
		public const string Name = "n";
		public const string Avatar = "av";
		public const string FacebookId = "fb";
		public const string IsVip = "vip";
		public const string IsTrial = "tr";
	}
}
