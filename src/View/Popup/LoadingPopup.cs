using Com.Obdalio.Data;
using Com.Obdalio.View.Component;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup
{
	/// <summary>
	/// Covers the screen with a loading icon while a request is under way; it has no close.
	/// Its data, when a text, replaces the loading label.
	/// </summary>
	public class LoadingPopup : BasePopup
	{
		public Text Label;

		public override PopupName Name
		{
			get { return PopupName.LoadingPopup; }
		}

		protected override void OnInit()
		{
			base.OnInit();
			IsSupportBackButton = false;
			if (CloseButton != null)
			{
				CloseButton.gameObject.SetActive(false);
			}
		}

		protected override void OnShow()
		{
			base.OnShow();
			string text = Data as string;
			Label.text = string.IsNullOrEmpty(text) ? GlobalManager.languageManager.Get("LOADING") : text;
			LoadingIconManager.Create(transform, 1f);
		}

		protected override void OnHideComplete()
		{
			base.OnHideComplete();
			LoadingIconManager.Dispose(transform);
		}
	}
}
