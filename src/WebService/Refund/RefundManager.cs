using System;

namespace Com.Obdalio.WebService.Refund
{
	public class RefundManager
	{
		/// <summary>
		/// Chips refunded to the player and not accepted yet.
		/// </summary>
		public int TotalRefund { get; private set; }

		public event EventHandler AcceptRefundCompleteHandler;
		public event EventHandler LoadRefundCompleteHandler;
	}
}
