using System;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Credit
{
	public class CreditManager
	{
		private int _chip;

		public event EventHandler ChipChangedHandler;

		/// <summary>
		/// The player's chips, as the web service last gave them.
		/// </summary>
		public int Chip
		{
			get { return _chip; }
			set
			{
				_chip = value;
				OnChipChanged();
			}
		}

		/// <summary>
		/// Reads the chips again from the web service, after something changed them there.
		/// </summary>
		public void Load()
		{
			WSManager.Instance.Send<int>(WSPath.Credit, new RequestData(), response =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					Chip = (int)response.Data;
				}
			});
		}

		protected virtual void OnChipChanged()
		{
			if (ChipChangedHandler != null)
			{
				ChipChangedHandler(this, EventArgs.Empty);
			}
		}
	}
}
