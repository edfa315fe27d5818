/*
 * Shows the arena announcement card with localized title and subtitle, and routes a click on its
 * button. With internet and exactly one arena, the click opens the arena popup. With any other
 * arena count, it advances the switching panel item. Without internet, it shows the no-connection
 * popup.
 */
using Com.Obdalio.Data;
using Com.Obdalio.View.Component.Control;
using UnityEngine.UI;

namespace Com.Obdalio.View.Widget
{
    public class ArenaAnnounceWidget : BaseView
    {
        public SwitchingPanelItem SwitchingPanelItem;
        public Text Title;
        public Text Subtitle;

        public EnhancedButton OpenArenaPopupButton;
        protected void Start()
        {
            Init();
            AddEvent();
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            Title.text = GlobalManager.languageManager.Get("ARENA_ANNOUNCE_WIDGET_TITLE");
            Subtitle.text = GlobalManager.languageManager.Get("ARENA_ANNOUNCE_WIDGET_SUBTITLE");
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            OpenArenaPopupButton.ClickHandler += OnClickOpenArenaPopup;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            // Removes exactly the handler added in OnAddEvent; the two methods must stay paired so
            // repeated add and remove cycles leave one subscription at most.
            OpenArenaPopupButton.ClickHandler -= OnClickOpenArenaPopup;
        }

        private void OnClickOpenArenaPopup(object sender, System.EventArgs e)
        {
            if (GlobalManager.smartfoxManager.HasInternet)
            {
                // Only a count of exactly 1 opens the popup here; a count of 0, or of 2 or more,
                // takes the else branch and calls GoNext on the panel item.
                if (GlobalManager.wsManager.Arena.GetArenaCount() == 1)
                {
                    GlobalManager.popupManager.ShowPopup(PopupName.ArenaPopup);
                }
                else
                {
                    SwitchingPanelItem.GoNext();
                }
            }
            else
            {
                GlobalManager.popupManager.ShowPopup(PopupName.NoConnectionPopup);
            }
        }

    }
}
