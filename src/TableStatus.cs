namespace Com.Obdalio
{
	/// <summary>
	/// Where the local player stands with a table (TableManager.Status). In Com.Obdalio because the
	/// table managers and the menu views (BottomBar) both read it.
	/// </summary>
	public enum TableStatus
	{
		/// <summary>Not at a table.</summary>
		Undefined = 0,
		/// <summary>The lobby's state, the same as Undefined.</summary>
		Normal = Undefined,
		/// <summary>Seated, the game has not started.</summary>
		NotPlaying = 1,
		Playing = 2
	}
}
