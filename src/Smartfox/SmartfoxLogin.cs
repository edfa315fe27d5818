namespace Com.Obdalio.Smartfox
{
	/// <summary>
	/// The login request's parameter keys: the zone login carries the web service's token.
	/// </summary>
	public static class SmartfoxLoginKey
	{
		public const string Token = "token";
	}

	/// <summary>
	/// The errorCode of a refused login.
	/// </summary>
	public enum SmartfoxLoginError : short
	{
		InvalidToken = 1,
		AlreadyLogin = 2
	}
}
