namespace Com.Obdalio.Data
{
	/// <summary>
	/// The panels of the arena panel's SwitchingPanel, by their index in it: the announce, the
	/// arena mode choice that the announce goes next to (1), and the match search.
	/// </summary>
	public enum ArenaPanelItem
	{
		ArenaAnnounce = 0,
		LoadingArenaAnnounce = 2
	}
}
