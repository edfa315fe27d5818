using System;
using System.Collections.Generic;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Bonus
{
	public class BonusManager
	{
		private readonly Dictionary<int, Bonus> _bonuses = new Dictionary<int, Bonus>();

		public event EventHandler<BonusEventArgs> BonusStatusHandler;

		/// <summary>
		/// The bonus as last loaded; null before its first load.
		/// </summary>
		public Bonus GetBonus(int itemId)
		{
			Bonus bonus;
			return _bonuses.TryGetValue(itemId, out bonus) ? bonus : null;
		}

		/// <summary>
		/// Asks the web service for the bonus, then raises BonusStatusHandler.
		/// </summary>
		public void LoadBonus(int itemId)
		{
			RequestData data = new RequestData();
			data.AddField(WSField.ItemId, itemId);
			WSManager.Instance.Send<Bonus>(WSPath.Bonus, data, response =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					_bonuses[itemId] = (Bonus)response.Data;
					OnBonusStatus(new BonusEventArgs(itemId));
				}
			});
		}

		protected virtual void OnBonusStatus(BonusEventArgs e)
		{
			if (BonusStatusHandler != null)
			{
				BonusStatusHandler(this, e);
			}
		}

		public class BonusEventArgs : EventArgs
		{
			public BonusEventArgs(int itemId)
			{
				ItemId = itemId;
			}

			public int ItemId { get; private set; }
		}
	}
}
