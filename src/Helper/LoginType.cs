namespace Com.Obdalio.Helper
{
	/// <summary>
	/// How the account logged in; analytics reports the member name in lower case.
	/// </summary>
	public enum LoginType
	{
		Guest
	}
}
