/*
 * Shows the player's name and chips. The chips track Credit's ChipChangedHandler from init on, and
 * each Show reads both values again and then asks Credit to reload.
 */
using System;
using UnityEngine.UI;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.View
{
	/// <summary>
	/// The menu's top bar: the player's name and chips, read again each time the menu shows.
	/// </summary>
	public class TopBar : BaseView
	{
		public Text NameLabel;
		public Text ChipLabel;

		protected override void OnInit()
		{
			base.OnInit();
			AddEvent();
			// The bar starts hidden, so only Show makes it visible.
			Hide(true);
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			GlobalManager.wsManager.Credit.ChipChangedHandler += OnChipChanged;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			GlobalManager.wsManager.Credit.ChipChangedHandler -= OnChipChanged;
		}

		public void Show()
		{
			Profile profile = GlobalManager.wsManager.Account.Profile;
			NameLabel.text = profile != null ? profile.Name : string.Empty;
			// These are the values held right now; Credit.Load below may change the chips, and
			// that change comes back through OnChipChanged.
			ChipLabel.text = GlobalManager.wsManager.Credit.Chip.ToString();
			gameObject.SetActive(true);
			GlobalManager.wsManager.Credit.Load();
		}

		public void Hide(bool immediately)
		{
			gameObject.SetActive(false);
		}

		private void OnChipChanged(object sender, EventArgs e)
		{
			ChipLabel.text = GlobalManager.wsManager.Credit.Chip.ToString();
		}
	}
}
