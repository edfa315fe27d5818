/*
 * Asks the player to accept a found arena match before a countdown runs out. OnShow reads the
 * match group id and a time in milliseconds from the popup data, resets the controls and starts
 * the clock. Accept sends a positive reply and disables the button. Close sends a negative reply
 * and hides the popup only if that reply was sent. When a reply event arrives, the popup switches
 * to showing the chip prize for the next streak and hides both buttons. A lost connection, a
 * timeout, a failed start or a same-IP table join closes it.
 */
using Com.Obdalio.Smartfox.Arena;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.Data;
using Com.Obdalio.Utils;

namespace Com.Obdalio.View.Popup
{
	public class ArenaReadyPopup : BasePopup
	{
		#region Fields
		public Text Title;

		public Clock clock;

		public GameObject ChipInfo;

		public Text ChipLabel;
		public Text ChipValue;

		public LabelButton AcceptButton;

		private int groupFindmatchId;

		private List<Action> actions;

		private int currentWarning;
		private int maxWarning;
		#endregion

		#region Properties
		public override PopupName Name { get { return PopupName.ArenaMatchReadyPopup; } }

		private int CountDownTime
		{
			set
			{
				if (value > 0)
				{
					// The clock starts one second short of the given value; for example, 10 starts
					// it at 9. Zero or a negative value stops the clock.
					clock.StartTime(value - 1, 0);
				}
				else
				{
					clock.StopTime();
				}
			}
		}
		#endregion

		#region Methods
		protected override void OnInit()
		{
			base.OnInit();
			actions = new List<Action>();
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();

			AcceptButton.ClickHandler += OnClickAcceptHandler;

			GlobalManager.smartfoxManager.NetworkConnectionHandler += OnNetworkHandler;

			GlobalManager.ArenaManager.ReplyHandler += OnReplyHandler;
			GlobalManager.ArenaManager.FindMatchTimeOutHandler += OnArenaReadyTimeOut;
			GlobalManager.ArenaManager.CannotStartMatchHandler += OnCannotStartMatch;

			GlobalManager.TableManager.JoinSameIPTableHandler += OnJoinSameIPTable;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();

			AcceptButton.ClickHandler -= OnClickAcceptHandler;

			GlobalManager.smartfoxManager.NetworkConnectionHandler -= OnNetworkHandler;

			GlobalManager.ArenaManager.ReplyHandler -= OnReplyHandler;
			GlobalManager.ArenaManager.FindMatchTimeOutHandler -= OnArenaReadyTimeOut;
			GlobalManager.ArenaManager.CannotStartMatchHandler -= OnCannotStartMatch;

			GlobalManager.TableManager.JoinSameIPTableHandler -= OnJoinSameIPTable;
		}

		private void OnJoinSameIPTable(object sender, EventArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
		}

		private void OnNetworkHandler(object sender, Com.Obdalio.Smartfox.NetworkArgs e)
		{
			if(!e.HasConnection)
            {
				GlobalManager.popupManager.HidePopup(this);
			}
		}

		private void OnClickAcceptHandler(object sender, EventArgs e)
		{
			// The button is disabled only when the reply was sent, so a failed send leaves it
			// clickable.
			if (GlobalManager.ArenaManager.ReplyForFindingMatch(true, groupFindmatchId))
			{
				AcceptButton.IsEnable = false;
			}
		}

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();

			Title.text = GlobalManager.languageManager.Get("ARENA_READY_POPUP_TITLE");

			ChipLabel.text = GlobalManager.languageManager.Get("ARENA_READY_POPUP_CHIP_DESCRIPTION");

			AcceptButton.Labels[0].text = GlobalManager.languageManager.Get("ARENA_READY_POPUP_ACCEPT_BUTTON");
		}

		protected override void OnShow()
		{
			base.OnShow();

			// Chip info and buttons are restored on every show, because a reply event during an
			// earlier match hid or revealed them.
			ChipInfo.SetActive(false);

			ChipLabel.gameObject.SetActive(false);

			AcceptButton.IsEnable = true;
			AcceptButton.gameObject.SetActive(true);
			CloseButton.gameObject.SetActive(true);

			clock.gameObject.SetActive(true);

			Hashtable dataStore = Data as Hashtable;
			
			// The data must be a Hashtable holding int values under "groupId" and "time".
			groupFindmatchId = (int)dataStore["groupId"];

			// Integer division, so 9500 ms becomes 9 seconds and any value under 1000 stops the
			// clock.
			CountDownTime = (int)dataStore["time"] / 1000;
		}

		private void OnCannotStartMatch(object sender, CannotStartGameArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
		}

		private void OnArenaReadyTimeOut(object sender, EventArgs e)
		{
			GlobalManager.popupManager.HidePopup(this);
		}

		private void OnReplyHandler(object sender, MatchAcceptedArgs e)
		{
			ChipInfo.SetActive(true);

			ChipLabel.gameObject.SetActive(true);

			AcceptButton.IsEnable = false;

			AcceptButton.gameObject.SetActive(false);

			CloseButton.gameObject.SetActive(false);

			string chipDescription = GlobalManager.languageManager.Get("ARENA_READY_POPUP_CHIP_DESCRIPTION");
			// The ordinal for the next win comes from the message's streak plus one and is then
			// used as a language key.
			string ordinalNumber = GlobalManager.languageManager.Get(StringUtils.ToOrdinalNumber(e.Message.Streak + 1));

			ChipLabel.text = chipDescription.Replace("[STREAK]", ordinalNumber);

			// The jackpot replaces the message's next prize when the account streak equals the
			// prize count minus one; for example, with 5 prizes and a streak of 4 the jackpot is
			// shown.
			if(GlobalManager.wsManager.Arena.Account.Streak == GlobalManager.wsManager.Arena.Item.Prizes.Length - 1)
            {
				ChipValue.text = GlobalManager.wsManager.Arena.Statistic.Jackpot.ToString();
            }
			else
            {
				ChipValue.text = e.Message.PrizeNext.ToString();
			}
		}
		
		protected override void OnClickCloseButtonHandler(object sender, EventArgs e)
		{
			// If the negative reply cannot be sent, the popup stays open.
			if(GlobalManager.ArenaManager.ReplyForFindingMatch(false,groupFindmatchId))
            {
				GlobalManager.popupManager.HidePopup(this);
			}
		}
		#endregion
	}
}
