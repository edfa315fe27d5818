/*
 * Shows the arena info tab: localized titles, the arena background, a countdown to the arena's
 * next status change, and online and registered player counts. Two lazily created timers drive it.
 * The countdown timer lowers a cached TimeSpan by one second per tick and redraws the label. The
 * polling timer runs every UPDATE_ONLINE_PLAYER_TIME seconds and rereads the arena statistic. Show
 * loads the background, computes the remaining time, fills the player counts and starts polling.
 * Arena status events reset the countdown, and completed arena loads recompute it. Hide and
 * Dispose both call Reset, which puts the values back to "N/A" and resets both timers and the
 * background.
 */
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Tab;
using Com.Obdalio.Language;
using UnityEngine;
using System;
using Com.Obdalio.Utils;
using UnityEngine.UI;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.WebService.Arena;
using Timer = Com.Obdalio.Utils.Timer.TimerManager.Timer;

namespace Com.Obdalio.View.Popup.Arena
{
    public class ArenaInfoPanel : TabContent
    {
        public Text PageTitle;
        public Text TopTitle;
        public Text Content;
        public Text BotTitle;
        public Text TimeRemainTitle;
        public Text UserInfoTitle;
        public Text TimeRemainValue;
        public Text CCUTitle;
        public Text CCUValue;
        public Text RegisteredUserTitle;
        public Text RegisteredUserValue;
        public DownloadableImage ArenaBackground;

        /// <summary>
        /// Set from the arena item in UpdateArenaRemainTime, then only lowered by one second per
        /// countdown tick without rereading the item.
        /// </summary>
        private TimeSpan _timeSpanCountDown;
        private Timer _countdownTimer;
        private Timer _getCCUTimer;
        /// <summary>
        /// Value in seconds, used as the polling period for the player counts.
        /// </summary>
        private const int UPDATE_ONLINE_PLAYER_TIME = 4; //second

        /// <summary>
        /// Built on first access so the handler is bound once, and every caller shares the same
        /// timer instance.
        /// </summary>
        private Timer CountDownTimer
        {
            get
            {
                if (_countdownTimer == null)
                {
                    // The 1f here and the one-second subtraction in OnCountdownTimerHandler must
                    // stay in step for the label to follow real time.
                    _countdownTimer = new Timer(1f, 0, OnCountdownTimerHandler);
                }
                return _countdownTimer;
            }
        }

        private Timer GetCCUTimer
        {
            get
            {
                if (_getCCUTimer == null)
                {
                    _getCCUTimer = new Timer(UPDATE_ONLINE_PLAYER_TIME, 0, OnUpdateArenaPlayerInfo);
                }
                return _getCCUTimer;
            }
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            PageTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_PAGE_TITLE");
            TopTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_TITLE_TOP");
            BotTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_TITLE_BOT");
            Content.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_CONTENT");
            TimeRemainTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_TIME_REMAIN_TITLE");
            UserInfoTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_USER_INFO_TITLE");
            CCUTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_CCU_INFO_TITLE");
            RegisteredUserTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_INFOTAB_REGISTERED_INFO_TITLE");
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            // Each handler added here is removed in OnRemoveEvent; the two lists must stay paired
            // or the managers keep calling into this panel.
            GlobalManager.ArenaManager.ArenaEndedHandler += OnArenaEnded;
            GlobalManager.ArenaManager.ArenaStartedHandler += OnArenaStarted;
            GlobalManager.ArenaManager.ArenaClosedHandler += OnArenaClosed;
            // All three load-complete events share one handler, which recomputes the label and
            // countdown from the freshly loaded arena item.
            GlobalManager.wsManager.Arena.LoadEndedArenaCompleteHandler += OnArenaRemainTimeChanged;
            GlobalManager.wsManager.Arena.LoadStartedArenaCompleteHandler += OnArenaRemainTimeChanged;
            GlobalManager.wsManager.Arena.LoadClosedArenaCompleteHandler += OnArenaRemainTimeChanged;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            GlobalManager.ArenaManager.ArenaEndedHandler -= OnArenaEnded;
            GlobalManager.ArenaManager.ArenaStartedHandler -= OnArenaStarted;
            GlobalManager.ArenaManager.ArenaClosedHandler -= OnArenaClosed;
            GlobalManager.wsManager.Arena.LoadEndedArenaCompleteHandler -= OnArenaRemainTimeChanged;
            GlobalManager.wsManager.Arena.LoadStartedArenaCompleteHandler -= OnArenaRemainTimeChanged;
            GlobalManager.wsManager.Arena.LoadClosedArenaCompleteHandler -= OnArenaRemainTimeChanged;
        }

        private void OnArenaStarted(object sender, ArenaStartedArgs e)
        {
            // A status change only resets the countdown; the label and new remaining time come
            // back when a load-complete event runs UpdateArenaRemainTime.
            CountDownTimer.ResetTimer();
        }

        private void OnArenaClosed(object sender, ArenaClosedArgs e)
        {
            CountDownTimer.ResetTimer();
        }

        private void OnArenaEnded(object sender, ArenaEndedArgs e)
        {
            CountDownTimer.ResetTimer();
        }

        private void OnArenaRemainTimeChanged(object sender, EventArgs e)
        {
            UpdateArenaRemainTime();
        }

        private void GetArenaBackground()
        {
            // The image source is read from the current arena item on each Show, and Reset
            // disposes it again.
            ArenaBackground.DownloadImage(GlobalManager.wsManager.Arena.Item.BackgroundImage, -1);
        }

        /// <summary>
        /// The timer keeps polling; UpdateArenaPlayerInfo resets it when no statistic exists yet.
        /// </summary>
        private void OnUpdateArenaPlayerInfo(Timer timer)
        {
            UpdateArenaPlayerInfo();
        }

        public override void Show()
        {
            base.Show();
            GetArenaBackground();
            UpdateArenaRemainTime();
            // Called once right away so counts appear at Show when the statistic is already
            // loaded, instead of waiting for the first poll.
            UpdateArenaPlayerInfo();
            GetCCUTimer.StartTimer(0f);
        }

        private void UpdateArenaRemainTime()
        {
            var item = GlobalManager.wsManager.Arena.Item;
            string labelKey = string.Empty;
            // The title names the next phase: Published counts down to start, Started to close,
            // Closed to end, and Ended to unpublish.
            switch (item.Status)
            {
                case ArenaStatus.Published:
                    labelKey = "ARENA_POPUP_TAB_CONTENT_INFOTAB_STARTED_TIME_REMAIN_TITLE";
                    break;
                case ArenaStatus.Started:
                    labelKey = "ARENA_POPUP_TAB_CONTENT_INFOTAB_CLOSED_TIME_REMAIN_TITLE";
                    break;
                case ArenaStatus.Closed:
                    labelKey = "ARENA_POPUP_TAB_CONTENT_INFOTAB_ENDED_TIME_REMAIN_TITLE";
                    break;
                case ArenaStatus.Ended:
                    labelKey = "ARENA_POPUP_TAB_CONTENT_INFOTAB_UNPUBLISHED_TIME_REMAIN_TITLE";
                    break;
                default:
                    break;
            }
            TimeRemainTitle.text = GlobalManager.languageManager.Get(labelKey);

            // RemainTime is treated as an absolute moment in seconds: now in seconds is subtracted
            // and the result rounded, e.g. 1000.6 minus 900 gives 101 whole seconds.
            if (!DateTimeUtils.IsTimeOver(item.RemainTime))
            {
                long remainTime = (long)Math.Round(item.RemainTime - DateTimeUtils.ToSecond(DateTime.UtcNow));
                _timeSpanCountDown = DateTimeUtils.GetRemainTime(remainTime);
                UpdateTimeRemainText(_timeSpanCountDown);
                // The countdown starts only when time is left; otherwise the label shows 00:00:00
                // and no timer runs.
                CountDownTimer.StartTimer(0f);
            }
            else
            {
                UpdateTimeRemainText(TimeSpan.Zero);
            }
        }
        
        private void UpdateOnlinePlayer(int ccu, int registeredPlayer)
        {
            CCUValue.text = ccu.ToString();
            RegisteredUserValue.text = registeredPlayer.ToString();
        }

        /// <summary>
        /// Statistic stays null until arena data arrives, so the null branch is the normal case
        /// early on.
        /// </summary>
        private void UpdateArenaPlayerInfo()
        {
            ArenaStatistic arenaStatistic = GlobalManager.wsManager.Arena.Statistic;
            if (arenaStatistic != null)
            {
                UpdateOnlinePlayer(arenaStatistic.CCU, arenaStatistic.Registers);
            }
            else
            {
                GetCCUTimer.ResetTimer();
            }
        }

        public override void Hide()
        {
            base.Hide();
            Reset();
        }

        public override void Dispose()
        {
            base.Dispose();
            Reset();
        }

        public override void Reset()
        {
            base.Reset();
            CCUValue.text = "N/A";
            TimeRemainValue.text = "N/A";
            CountDownTimer.ResetTimer();
            GetCCUTimer.ResetTimer();
            ArenaBackground.Dispose();
        }

        private void UpdateTimeRemainText(TimeSpan time)
        {
            LanguageManager languageMgr = GlobalManager.languageManager;
            // Nothing is written while the label is missing or inactive, though the cached
            // countdown keeps changing.
            if (TimeRemainValue != null && TimeRemainValue.isActiveAndEnabled)
            {
                // With a day or more, only days and hours show: 1 day 5 hours 30 minutes gives the
                // remain-day text, then "01" with the day text, then "05" with the hour text.
                // Under a day, 5h 3m 9s gives "05:03:09".
                if (time.Days > 0)
                {
                    TimeRemainValue.text =
                    languageMgr.Get("ARENA_POPUP_REMAIN_DAY") + " " +
                    time.Days.ToString("D2") + languageMgr.Get("ARENA_POPUP_DAY") + " " +
                    time.Hours.ToString("D2") + languageMgr.Get("ARENA_POPUP_HOUR");
                }
                else
                {
                    TimeRemainValue.text = time.Hours.ToString("D2") + ":" + time.Minutes.ToString("D2") + ":" + time.Seconds.ToString("D2");
                }
            }
        }

        private void OnCountdownTimerHandler(Timer timer)
        {
            _timeSpanCountDown = _timeSpanCountDown.Subtract(TimeSpan.FromSeconds(1));
            UpdateTimeRemainText(_timeSpanCountDown);
            // An exact zero test works because the start value was rounded to whole seconds. For
            // example, 3 seconds ticks to 2, 1, then 0, and the timer is then reset.
            if (_timeSpanCountDown.TotalSeconds == 0)
            {
                CountDownTimer.ResetTimer();
            }
        }
    }
}
