namespace Com.Obdalio.ServerOffline.Rami.Card
{
	/// <summary>
	/// The four suits, then the jokers' colours.
	/// </summary>
	public enum CardSuit
	{
		Club,
		Spade,
		Heart,
		Diamond,
		Red,
		Black
	}
}
