namespace Com.Obdalio.Smartfox.Game.Rami
{
	/// <summary>
	/// Actions of a Rami turn, sent under key "a" of a PlayerAction request and listed in
	/// PlayerActive as the actions allowed.
	/// </summary>
	public enum PlayerAction : sbyte
	{
		Draw = 1,
		Take = 2,
		Play = 3,
		Discard = 4,
		Buyback = 5
	}
}
