/*
 * Shows the arena's jackpot, the prize ladder and the player's current streak while the panel is
 * visible. Show subscribes to the jackpot and arena-removal events, fills the content, and starts
 * a timer whose ticks copy the cached statistic's jackpot into WinReward. Hide reverses each of
 * these steps and empties the reward rows. The jackpot can also change when ArenaManager raises
 * UpdateArenaJackpot, which requests fresh statistics and writes the jackpot found under the
 * active arena's Id.
 */
using Com.Obdalio.View.Popup.Arena;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Arena;
using Com.Obdalio.Utils.Timer;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Arena
{
	public class ArenaStreakPanel : BaseView
	{
		#region Fields
		private const int UPDATE_JACKPOT_TIME = 4;

		public Text TopTitle;
		

		public Text RemainNumberWin;
		public Text WinReward;

		public RewardInfoList RewardInfoList;

		private TimerManager.Timer _getJackpotTimer;
		private TimerManager.Timer GetJackpotTimer
		{
			get
			{
				if(_getJackpotTimer == null)
                {
					// Created lazily on first access, so every Show and Hide works on the same
					// timer instance.
					_getJackpotTimer = new TimerManager.Timer(UPDATE_JACKPOT_TIME,0, OnUpdateJackpotInfo);
                }
				return _getJackpotTimer;
			}
		}
		#endregion

		#region Methods

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();
			TopTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_SUB_REWARDLIST_TITLE");
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			GlobalManager.ArenaManager.UpdateArenaJackpot += OnUpdateJackpotHandler;
			GlobalManager.wsManager.Arena.ActiveArenaRemovedHandler += OnActiveArenaRemoved;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			GlobalManager.ArenaManager.UpdateArenaJackpot -= OnUpdateJackpotHandler;
			GlobalManager.wsManager.Arena.ActiveArenaRemovedHandler -= OnActiveArenaRemoved;
		}

		public void Show()
		{
			gameObject.SetActive(true);

			AddEvent();

			UpdatePanelContent();

			GetJackpotTimer.StartTimer();
		}

		public void Hide()
		{
			gameObject.SetActive(false);

			RemoveEvent();

			// Resetting here keeps the timer from ticking into a hidden panel's text.
			GetJackpotTimer.ResetTimer();

			RewardInfoList.Reset();
		}

		private void OnUpdateJackpotInfo(TimerManager.Timer timer)
		{
			ArenaStatistic arenaStatistic = GlobalManager.wsManager.Arena.Statistic;

			// With no cached statistic, the jackpot text is left as it is and the timer is reset.
			if (arenaStatistic != null)
			{
				WinReward.text = arenaStatistic.Jackpot.ToString();

			}
			else
			{
				GetJackpotTimer.ResetTimer();
			}
		}

		private void OnActiveArenaRemoved(object sender, EventArgs e)
		{
			// Removing the active arena resets the timer, the same as a tick with no statistic.
			GetJackpotTimer.ResetTimer();
		}

		public void UpdatePanelContent()
		{
			// Before the statistic is loaded the jackpot keeps its text.
			if(WinReward != null && GlobalManager.wsManager.Arena.Statistic != null)
            {
				WinReward.text = GlobalManager.wsManager.Arena.Statistic.Jackpot.ToString();
			}

			UpdateArenaPrizes();

			UpdateArenaStreak();
		}

		private void UpdateArenaPrizes()
		{
			string[] prizes = GlobalManager.wsManager.Arena.Item.Prizes;

			int prizeCount = prizes.Length;

			RemainNumberWin.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_SUB_REWARDLIST_REMAIN_WIN").Replace("[XXX]", prizeCount.ToString());

			// A Show on a panel already shown refills it, so the rows go first.
			RewardInfoList.Reset();
			RewardInfoList.UpdateData(prizes);
		}

		public void UpdateArenaStreak()
		{
			ArenaAccount account = GlobalManager.wsManager.Arena.Account;

			// With no account, a streak of 0 is used, so every reward row is below its required
			// streak and shown dimmed.
			int streak = account != null ? account.Streak : 0;

			RewardInfoList.UpdateStreak(streak);
		}

		private void OnUpdateJackpotHandler(object sender, EventArgs e)
		{
			ArenaService.LoadArenaStatistics((Response response) =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					ArenaStatisticList arenaStatisticList = (ArenaStatisticList)response.Data;

					var statisticList = arenaStatisticList.StatisticList;

					// The statistic list is looked up by the active arena's Id.
					WinReward.text = statisticList[GlobalManager.wsManager.Arena.Id].Jackpot.ToString();
				}
			});
		}
		#endregion
	
	}
}
