namespace Com.Obdalio.Common
{
	/// <summary>
	/// What the no-connection popup tells: the server cannot be reached, or it is under maintenance.
	/// </summary>
	public enum NoConnectionPopupType
	{
		NoConnection,
		Maintence
	}
}
