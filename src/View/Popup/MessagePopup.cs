using System.Collections;
using Com.Obdalio.Data;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup
{
	/// <summary>
	/// Tells a message. Its data is a Hashtable with the keys title and content, both texts.
	/// </summary>
	public class MessagePopup : BasePopup
	{
		public const string TITLE = "title";
		public const string CONTENT = "content";

		public Text Title;
		public Text Content;

		public override PopupName Name
		{
			get { return PopupName.MessagePopup; }
		}

		protected override void OnShow()
		{
			base.OnShow();
			Hashtable data = Data as Hashtable;
			Title.text = data != null && data.ContainsKey(TITLE) ? (string)data[TITLE] : GlobalManager.languageManager.Get("MESSAGE_POPUP_TITLE");
			Content.text = data != null && data.ContainsKey(CONTENT) ? (string)data[CONTENT] : string.Empty;
		}
	}
}
