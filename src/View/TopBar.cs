using UnityEngine.UI;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.View
{
	/// <summary>
	/// The menu's top bar: the player's name and chips.
	/// </summary>
	public class TopBar : BaseView
	{
		public Text NameLabel;
		public Text ChipLabel;

		protected override void OnInit()
		{
			base.OnInit();
			Hide(true);
		}

		public void Show()
		{
			Profile profile = GlobalManager.wsManager.Account.Profile;
			NameLabel.text = profile != null ? profile.Name : string.Empty;
			ChipLabel.text = GlobalManager.wsManager.Credit.Chip.ToString();
			gameObject.SetActive(true);
		}

		public void Hide(bool immediately)
		{
			gameObject.SetActive(false);
		}
	}
}
