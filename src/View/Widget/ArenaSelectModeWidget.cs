/*
 * Shows a choice between two modes on a switching panel item that can return to the previous item
 * by itself. Each time the item is shown, a timer is reset and started, and when it calls back the
 * item goes back. Picking either mode goes back immediately and stops the timer. A match search
 * started through the arena manager also stops it, so the automatic return does not follow.
 */
using System;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Utils;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Control;
using UnityEngine.UI;

namespace Com.Obdalio.View.Widget
{
    public class ArenaSelectModeWidget : BaseView
    {
        public SwitchingPanelItem SwitchingPanelItem;
        public LabelButton SelectFirstModeButton;
        public LabelButton SelectSecondModeButton;

        private const int GO_BACK_ITEM_DELAY = 3;

        private TimerManager.Timer goBackItemTimer;

        protected void Start()
        {
            Init();
            AddEvent();
        }

        protected override void OnInit()
        {
            base.OnInit();
            // The timer is built once with GO_BACK_ITEM_DELAY, a count of 1 and OnUpdateTimer as
            // its callback. OnShowPanel resets and restarts this same object on every show rather
            // than creating a new one.
            goBackItemTimer = new TimerManager.Timer(GO_BACK_ITEM_DELAY, 1, OnUpdateTimer);
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            SwitchingPanelItem.OnShowHandler += OnShowPanel;
            SelectFirstModeButton.ClickHandler += OnClickFirstModeButton;
            SelectSecondModeButton.ClickHandler += OnClickSecondModeButton;
            GlobalManager.ArenaManager.StartFindingMatchHandler += OnStartFindMatch;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            SwitchingPanelItem.OnShowHandler -= OnShowPanel;
            SelectFirstModeButton.ClickHandler -= OnClickFirstModeButton;
            SelectSecondModeButton.ClickHandler -= OnClickSecondModeButton;
            GlobalManager.ArenaManager.StartFindingMatchHandler -= OnStartFindMatch;
        }

        protected virtual void OnShowPanel(object sender, System.EventArgs e)
        {
            goBackItemTimer.ResetTimer();
            goBackItemTimer.StartTimer();
        }

        void OnUpdateTimer(TimerManager.Timer timer)
        {
            SwitchingPanelItem.GoBack();
        }

        /// <summary>
        /// GoBack comes before StopTimer so the timer cannot send the item back a second time. Both
        /// mode buttons behave identically here and are virtual so subclasses add the actual mode
        /// selection.
        /// </summary>
        protected virtual void OnClickFirstModeButton(object sender, System.EventArgs e)
        {
            SwitchingPanelItem.GoBack();
            goBackItemTimer.StopTimer();
        }

        protected virtual void OnClickSecondModeButton(object sender, System.EventArgs e)
        {
            SwitchingPanelItem.GoBack();
            goBackItemTimer.StopTimer();
        }

        void OnStartFindMatch(object sender, EventArgs e)
        {
            goBackItemTimer.StopTimer();
        }
    }
}
