namespace Com.Obdalio.View.Widget
{
	/// <summary>
	/// The indexes of ArenaPanel's SwitchingPanel items.
	/// </summary>
	public enum ArenaPanelItem
	{
		ArenaAnnounce = 0,
		LoadingArenaAnnounce = 1
	}
}
