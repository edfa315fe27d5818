/*
 * Reads the refunded chips into TotalRefund and raises LoadRefundCompleteHandler after each Ok
 * answer, even when the total is unchanged. Other codes keep the old total and raise nothing.
 */
using System;
using Com.Obdalio.Net;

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

		public void LoadRefund()
		{
			WSManager.Instance.Send<int>(WSPath.Refund, new RequestData(), response =>
			{
				if (response.Code != ResponseCode.Ok)
				{
					return;
				}
				TotalRefund = (int)response.Data;
				OnLoadRefundComplete();
			});
		}

		protected virtual void OnLoadRefundComplete()
		{
			if (LoadRefundCompleteHandler != null)
			{
				LoadRefundCompleteHandler(this, EventArgs.Empty);
			}
		}
	}
}
