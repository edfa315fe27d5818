namespace Com.Obdalio.Helper
{
	/// <summary>
	/// The store the build is published on.
	/// </summary>
	public enum Store
	{
		Google
	}
}
