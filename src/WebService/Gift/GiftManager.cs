/*
 * Mirrors the web service's two gift flags. LoadGiftStatus reads a GiftStatus and stores both
 * flags first. It then raises each flag's event only when the new value differs from the one held
 * before.
 */
using System;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Gift
{
	public class GiftManager
	{
		public bool CanAcceptGift { get; private set; }
		public bool CanSendGift { get; private set; }

		/// <summary>
		/// CanAcceptGift changed.
		/// </summary>
		public event EventHandler GiftRequestHandler;
		/// <summary>
		/// CanSendGift changed.
		/// </summary>
		public event EventHandler GiftSendHandler;

		public void LoadGiftStatus()
		{
			WSManager.Instance.Send<GiftStatus>(WSPath.GiftStatus, new RequestData(), response =>
			{
				if (response.Code != ResponseCode.Ok)
				{
					return;
				}
				GiftStatus status = (GiftStatus)response.Data;
				// Both flags start false, so a first answer with true raises that flag's event,
				// and a first answer with false raises nothing.
				bool isRequestChanged = status.CanAcceptGift != CanAcceptGift;
				bool isSendChanged = status.CanSendGift != CanSendGift;
				CanAcceptGift = status.CanAcceptGift;
				CanSendGift = status.CanSendGift;
				if (isRequestChanged)
				{
					OnGiftRequest();
				}
				if (isSendChanged)
				{
					OnGiftSend();
				}
			});
		}

		protected virtual void OnGiftRequest()
		{
			if (GiftRequestHandler != null)
			{
				GiftRequestHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnGiftSend()
		{
			if (GiftSendHandler != null)
			{
				GiftSendHandler(this, EventArgs.Empty);
			}
		}
	}
}
