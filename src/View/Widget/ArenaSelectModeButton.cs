/*
 * Binds a LabelButton click to OnClickFirstModeButton, which does nothing here and is virtual so
 * subclasses supply the action. Setup runs in Start as Init followed by AddEvent.
 */
using System;
using Com.Obdalio.Data;
using Com.Obdalio.View.Component.Control;
using UnityEngine.UI;

namespace Com.Obdalio.View.Widget
{
    public class ArenaSelectModeButton : BaseView
    {
        public LabelButton LabelButton;

        protected void Start()
        {
            Init();
            AddEvent();
        }

        protected override void OnInit()
        {
            base.OnInit();
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            LabelButton.ClickHandler += OnClickFirstModeButton;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            LabelButton.ClickHandler -= OnClickFirstModeButton;
        }

        /// <summary>
        /// The handler is bound once in OnAddEvent, so subclasses change the click behaviour by
        /// overriding this method rather than by re-subscribing.
        /// </summary>
        protected virtual void OnClickFirstModeButton(object sender, System.EventArgs e)
        {

        }

        void OnClick(object sender, EventArgs e)
        {
        }
    }
}
