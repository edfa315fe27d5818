/*
 * Shows the arena reward total under a localized winner label and refreshes it while the panel is
 * visible. Show activates the object and writes the current Account.Reward at once. It then resets
 * and starts a lazily created timer whose handler rewrites the same value on each tick. Hide stops
 * that timer before deactivating the object.
 */
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Smartfox;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Tab;
using Com.Obdalio.Language;
using Com.Obdalio.Utils;
using UnityEngine.UI;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.WebService;
using UnityEngine;
using Com.Obdalio.WebService.Arena;
using Timer = Com.Obdalio.Utils.Timer.TimerManager.Timer;

namespace Com.Obdalio.View.Popup.Arena
{
    public class ArenaJackpotPanel : BaseView
    {
        public Text WinReward;
        public Text WinLabel;

        private Timer _updateJackpotTimer;

        /// <summary>
        /// Created on first use so one timer instance is shared by every Show and Hide.
        /// </summary>
        private Timer UpdateJackpotTimer
        {
            get
            {
                if(_updateJackpotTimer == null)
                {
                    _updateJackpotTimer = new Timer(3f, 0, OnUpdateJackpotTimer);
                }
                return _updateJackpotTimer;
            }
        }

        private void OnUpdateJackpotTimer(Timer timer)
        {
            // Only rereads the cached account value; no request is made, so the label changes only
            // if something else updates Account.
            WinReward.text = GlobalManager.wsManager.Arena.Account.Reward.ToString();
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            WinLabel.text = GlobalManager.languageManager.Get("ARENA_POPUP_JACKPOT_PANEL_WINNER");
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
            // Written immediately so the label is current before the first timer tick.
            WinReward.text = GlobalManager.wsManager.Arena.Account.Reward.ToString();
            UpdateJackpotTimer.ResetTimer();
            UpdateJackpotTimer.StartTimer(0f);
        }

        public void Hide()
        {
            UpdateJackpotTimer.StopTimer();
            gameObject.SetActive(false);
        }
    }
}
