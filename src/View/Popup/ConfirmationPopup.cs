using System;
using System.Collections;
using Com.Obdalio.Data;
using Com.Obdalio.View.Component.Control;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup
{
	/// <summary>
	/// Asks a yes/no question. Its data is a Hashtable with the keys title, message, yesText,
	/// noText and handler (an Action&lt;bool&gt;): yes hides the popup and calls the handler with
	/// true, no with false.
	/// </summary>
	public class ConfirmationPopup : BasePopup
	{
		public const string TITLE = "title";
		public const string MESSAGE = "message";
		public const string YES_TEXT = "yesText";
		public const string NO_TEXT = "noText";
		public const string HANDLER = "handler";

		public Text Title;
		public Text Message;
		public LabelButton YesButton;
		public LabelButton NoButton;

		private Action<bool> _handler;

		public override PopupName Name
		{
			get { return PopupName.ConfirmationPopup; }
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			YesButton.ClickHandler += OnClickYesButtonHandler;
			NoButton.ClickHandler += OnClickNoButtonHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			YesButton.ClickHandler -= OnClickYesButtonHandler;
			NoButton.ClickHandler -= OnClickNoButtonHandler;
		}

		protected override void OnShow()
		{
			base.OnShow();
			Hashtable data = Data as Hashtable;
			Title.text = GetText(data, TITLE);
			Message.text = GetText(data, MESSAGE);
			YesButton.Labels[0].text = data != null && data.ContainsKey(YES_TEXT) ? (string)data[YES_TEXT] : GlobalManager.languageManager.Get("YES");
			NoButton.Labels[0].text = data != null && data.ContainsKey(NO_TEXT) ? (string)data[NO_TEXT] : GlobalManager.languageManager.Get("NO");
			_handler = data != null ? data[HANDLER] as Action<bool> : null;
		}

		private static string GetText(Hashtable data, string key)
		{
			return data != null && data.ContainsKey(key) ? (string)data[key] : string.Empty;
		}

		private void OnClickYesButtonHandler(object sender, EventArgs e)
		{
			Answer(true);
		}

		private void OnClickNoButtonHandler(object sender, EventArgs e)
		{
			Answer(false);
		}

		/// <summary>
		/// The popup is hidden before the handler runs, which may show another popup.
		/// </summary>
		private void Answer(bool isYes)
		{
			Action<bool> handler = _handler;
			_handler = null;
			GlobalManager.popupManager.HidePopup(this);
			if (handler != null)
			{
				handler(isYes);
			}
		}
	}
}
