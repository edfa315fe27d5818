namespace Com.Obdalio.Data
{
	/// <summary>
	/// Unavailable comes first, so it is the default value of a new field.
	/// </summary>
	public enum TotemStatus
	{
		Unavailable,
		Available
	}
}
