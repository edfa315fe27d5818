/*
 * Card ranks, Joker first (value 0), then Two up to Ace.
 */
namespace Com.Obdalio.ServerOffline.Rami.Card
{
	public enum CardRank
	{
		Joker,
		Two,
		Three,
		Four,
		Five,
		Six,
		Seven,
		Eight,
		Nine,
		Ten,
		Jack,
		Queen,
		King,
		Ace
	}
}
