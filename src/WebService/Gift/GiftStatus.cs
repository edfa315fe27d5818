namespace Com.Obdalio.WebService.Gift
{
	/// <summary>
	/// The data of the gift status answer: whether a gift waits for the player, and whether he can
	/// send one today.
	/// </summary>
	public class GiftStatus
	{
		public bool CanAcceptGift { get; set; }
		public bool CanSendGift { get; set; }
	}
}
