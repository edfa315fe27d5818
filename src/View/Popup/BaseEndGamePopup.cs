/*
 * Wires the end-game popup's two buttons. Each click first hides the popup through the popup
 * manager, then either hands the table's replay to the advert helper or leaves the table at once.
 */
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.View.Component.Control;

namespace Com.Obdalio.View.Popup
{
	/// <summary>
	/// The end of a game: replay the same table (after an advert, when one is due) or leave it.
	/// </summary>
	public class BaseEndGamePopup : BasePopup
	{
		public EnhancedButton ReplayButton;
		public EnhancedButton LeaveButton;

		public override PopupName Name { get { return PopupName.EndGamePopup; } }

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			ReplayButton.ClickHandler += OnClickReplayButtonHandler;
			LeaveButton.ClickHandler += OnClickLeaveButtonHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			ReplayButton.ClickHandler -= OnClickReplayButtonHandler;
			LeaveButton.ClickHandler -= OnClickLeaveButtonHandler;
		}

		private void OnClickReplayButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
			// Replay is passed as a callback, so the table is replayed only when FreeAdsHelper
			// calls it, not here.
			FreeAdsHelper.Instance.Show(GlobalManager.TableManager.Replay);
		}

		private void OnClickLeaveButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
			GlobalManager.TableManager.Leave();
		}
	}
}
