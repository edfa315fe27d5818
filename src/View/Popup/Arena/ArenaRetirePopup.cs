/*
 * Asks the player whether to keep playing the arena or to retire and claim the prize for the
 * current streak. OnShow builds the message from the prize list and reads an optional completion
 * callback from the popup data. Retiring shows a loading popup and sends the claim. On success it
 * reloads the arena accounts, then invokes the callback and closes both popups. On failure it
 * closes them and shows an error message.
 */
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Arena;
using System;
using System.Collections;
using UnityEngine.UI;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.Data;
using Com.Obdalio.Helper;

namespace Com.Obdalio.View.Popup.Arena
{
	public class ArenaRetirePopup : BasePopup
	{
		#region Fields
		public Text Title;
		public Text Content;

		public LabelButton ContinueButton;
		public LabelButton RetireButton;

		private const char _prizesSeparator = ',';

		private Action _onRetireComplete;
		#endregion

		#region Properties

		public override PopupName Name { get { return PopupName.ArenaRetirePopup; } }

		#endregion

		#region Methods
		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			ContinueButton.ClickHandler += OnClickContinue;
			RetireButton.ClickHandler += OnClickRetire;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			ContinueButton.ClickHandler -= OnClickContinue;
			RetireButton.ClickHandler -= OnClickRetire;
		}

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();

			Title.text = GlobalManager.languageManager.Get("ARENA_RETIRE_POPUP_TITLE");

			ContinueButton.Labels[0].text = GlobalManager.languageManager.Get("ARENA_RETIRE_POPUP_CONTINUE");
			RetireButton.Labels[0].text = GlobalManager.languageManager.Get("ARENA_RETIRE_POPUP_QUIT");
		}

		protected override void OnShow()
		{
			base.OnShow();

			string[] prizes = GlobalManager.wsManager.Arena.Item.Prizes;
			int streakOrder = GlobalManager.wsManager.Arena.Account.Streak;
			// Prizes are indexed from zero while Streak counts wins, so a streak of 3 shows
			// prizes[2].
			string chipValue = prizes[streakOrder - 1];

			Content.text = GlobalManager.languageManager.Get("ARENA_RETIRE_POPUP_CONTENT").Replace("[X]", chipValue);

			Hashtable hashTable = Data as Hashtable;

			// When the data holds no such Action, the field stays null and the retire path skips
			// the callback.
			_onRetireComplete = hashTable["_onRetireComplete"] as Action;
		}

		private void OnClickContinue(object sender, EventArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
		}

		private void OnClickRetire(object sender, EventArgs e)
		{
			GlobalManager.popupManager.ShowPopup(PopupName.LoadingPopup);

			ArenaService.ClaimRewardArena(GlobalManager.wsManager.Arena.Id, (Response response) =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					ArenaAccount arenaAccount = GlobalManager.wsManager.Arena.Account;

					// Streak and Reward are read for tracking before the account reload is
					// requested.
					AnalyticsHelper.Instance.TrackArenaReceiveBonus(arenaAccount.Streak, arenaAccount.Reward);

					// The callback and the popup closing wait for the reload to finish.
					GlobalManager.wsManager.Arena.LoadArenaAccounts(() =>
					{
						if (_onRetireComplete != null)
						{
							_onRetireComplete();
						}

						GlobalManager.popupManager.HidePopup(PopupName.LoadingPopup);

						GlobalManager.popupManager.HidePopup(this);
					});
				}
				else
				{
					// Both the loading popup and this popup are hidden before the error message is
					// shown.
					Hashtable hashTable = new Hashtable();
					hashTable.Add("title", GlobalManager.languageManager.Get("MESSAGE_POPUP_ERROR_TITLE"));
					hashTable.Add("content", GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_CANT_RETIRE"));

					GlobalManager.popupManager.HidePopup(PopupName.LoadingPopup);
					GlobalManager.popupManager.HidePopup(this);
					GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, hashTable);
				}
			});
		}
		#endregion
	}
}
