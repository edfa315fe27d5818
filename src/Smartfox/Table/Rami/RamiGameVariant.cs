namespace Com.Obdalio.Smartfox.Table.Rami
{
	/// <summary>
	/// Table size; the value is the number of seats, Any (0) lets the server pick.
	/// </summary>
	public enum RamiGameVariant
	{
		Unknown = -1,
		Any = 0,
		TwoPlayer = 2,
		ThreePlayer = 3,
		FourPlayer = 4
	}
}
