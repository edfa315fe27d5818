namespace Com.Obdalio.WebService.Account
{
	/// <summary>
	/// The data of a login answer (guest or token): the session token, whether the account was
	/// just created, the profile, the chips and the seconds played so far.
	/// </summary>
	public class LoginResult
	{
		public string Token { get; set; }
		public bool IsNew { get; set; }
		public Profile Profile { get; set; }
		public int Chip { get; set; }
		public int OnlineTime { get; set; }
	}
}
