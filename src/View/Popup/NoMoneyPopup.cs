using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup
{
	/// <summary>
	/// Tells the player that the chips are too few for the stake chosen.
	/// </summary>
	public class NoMoneyPopup : BasePopup
	{
		public Text Title;
		public Text Content;

		public override PopupName Name
		{
			get { return PopupName.NoMoneyPopup; }
		}

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();
			Title.text = GlobalManager.languageManager.Get("NO_MONEY_POPUP_TITLE");
			Content.text = GlobalManager.languageManager.Get("NO_MONEY_POPUP_CONTENT");
		}

		protected override void OnShow()
		{
			base.OnShow();
			AnalyticsHelper.Instance.TrackOpenNoMoneyScreen();
		}
	}
}
