/*
 * Shows the waiting card during a match search and keeps TimeCounter current. The counter is
 * updated from the arena manager's find-match timer updates. Whenever the switching panel item is
 * shown, the counter is set from the manager's FindMatchTime. The button reopens the arena popup.
 * GetArenaMode is virtual and runs both on panel show and on language change, so subclasses can
 * refresh mode-specific text at either moment.
 */
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Utils;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Control;
using UnityEngine.UI;

namespace Com.Obdalio.View.Widget
{
    public class ArenaLoadingWidget : BaseView
    {
        public SwitchingPanelItem SwitchingPanelItem;
        public Text Title;

        public EnhancedButton OpenArenaPopupButton;
        public Text TimeCounter;

        protected void Start()
        {
            Init();
            AddEvent();
        }

        protected override void OnInit()
        {
            base.OnInit();
        }

        /// <summary>
        /// Each timer update formats the timer's CurrentRepeat count through GetMinute, so the
        /// displayed value follows how many repeats the find-match timer has run.
        /// </summary>
        void UpdateCountingTimeHandler(object sender, ArenaFindMatchTimerUpdateArgs e)
        {
            TimeCounter.text = DateTimeUtils.GetMinute(e.Timer.CurrentRepeat);
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            OpenArenaPopupButton.ClickHandler += OnClickOpenArenaPopupButton;
            GlobalManager.ArenaManager.FindingMatchUpdateTimeHandler += UpdateCountingTimeHandler;
            SwitchingPanelItem.OnShowHandler += OnShowPanel;
            GlobalManager.ArenaManager.ArenaMatchReadyHandler += OnArenaMatchReady;
        }

        /// <summary>
        /// Every subscription from OnAddEvent is undone here, including those on the ArenaManager
        /// reached through GlobalManager, which would otherwise keep calling into this widget.
        /// </summary>
        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            OpenArenaPopupButton.ClickHandler -= OnClickOpenArenaPopupButton;
            GlobalManager.ArenaManager.FindingMatchUpdateTimeHandler -= UpdateCountingTimeHandler;
            SwitchingPanelItem.OnShowHandler -= OnShowPanel;
            GlobalManager.ArenaManager.ArenaMatchReadyHandler -= OnArenaMatchReady;
        }
        private void OnArenaMatchReady(object sender, MatchReadyArgs e)
        {
        }

        public void OnClickOpenArenaPopupButton(object sender, System.EventArgs e)
        {
            GlobalManager.popupManager.ShowPopup(PopupName.ArenaPopup);
        }

        public void OnStartFindingMatch(object sender, System.EventArgs e)
        {
            TimeCounter.text = DateTimeUtils.GetMinute(0);
        }


        /// <summary>
        /// GetArenaMode runs before the counter is written. Seeding the counter from FindMatchTime
        /// means a panel shown during a search displays the manager's value at once instead of
        /// waiting for the next timer update.
        /// </summary>
        protected void OnShowPanel(object sender, System.EventArgs e)
        {
            GetArenaMode();
            TimeCounter.text = DateTimeUtils.GetMinute(GlobalManager.ArenaManager.FindMatchTime);
        }

        protected virtual void GetArenaMode()
        {
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            GetArenaMode();
        }
    }

}
