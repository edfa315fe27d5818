using System;

namespace Com.Obdalio.WebService.Gift
{
	public class GiftManager
	{
		public bool CanAcceptGift { get; private set; }
		public bool CanSendGift { get; private set; }

		public event EventHandler GiftRequestHandler;
		public event EventHandler GiftSendHandler;
	}
}
