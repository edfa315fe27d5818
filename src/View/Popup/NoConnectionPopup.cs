/*
 * Displays a popup telling the player there is either no connection or a maintenance period, with
 * text pulled from the language manager and an optional matching sprite. Callers pass a Hashtable
 * made by BuildData as the popup's Data. OnShow reads it back, fills the title, content and image,
 * and then decides whether the popup may be dismissed. The offline-mode button's label is
 * refreshed on language change, and its click handler is attached and detached in the paired add
 * and remove event hooks.
 */
using Com.Obdalio.Common;
using Com.Obdalio.Data;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Component.Control;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup {
    public class NoConnectionPopup : BasePopup {
        private const string TYPE = "Type";
        private const string CAN_CLOSE = "canClose";

        #region StaticMethod
        /// <summary>
        /// Packs the arguments under the same keys OnShow reads. OnShow unboxes both entries
        /// directly, so any Data Hashtable must hold both keys with these value types.
        /// </summary>
        public static Hashtable BuildData(NoConnectionPopupType type, bool canClose = false) {
            Hashtable data = new Hashtable();
            data.Add(TYPE, type);
            data.Add(CAN_CLOSE, canClose);
            return data;
        }
        #endregion

        #region PublicProperty
        public override PopupName Name {
            get { return PopupName.NoConnectionPopup; }
        }
        #endregion

        #region Variable
        [SerializeField] private Sprite _maintenaceSprite;
        [SerializeField] private Sprite _noConnectionSprite;
        [SerializeField] private Image _image;
        [SerializeField] private Text _title;
        [SerializeField] private Text _content;
        [SerializeField] private LabelButton _enterOfflineMode;
        #endregion

        #region Method
        protected override void OnChangeLanguage() {
            base.OnChangeLanguage();
            _enterOfflineMode.Labels[0].text = GlobalManager.languageManager.Get("NO_CONNECTION_POPUP_ENTER_OFFLINE_MODE_BUTTON");
        }

        protected override void OnAddEvent() {
            base.OnAddEvent();
            _enterOfflineMode.ClickHandler += _enterOfflineMode_ClickHandler;
        }

        protected override void OnRemoveEvent() {
            base.OnRemoveEvent();
            _enterOfflineMode.ClickHandler -= _enterOfflineMode_ClickHandler;
        }

        protected override void OnShow() {
            base.OnShow();
            NoConnectionPopupType type = NoConnectionPopupType.NoConnection;
            bool canClose = false;
            // With no Data the popup falls back to the no-connection message, and it offers no
            // close option unless the login check below passes.
            if (Data != null) {
                Hashtable dataHash = Data as Hashtable;
                type = (NoConnectionPopupType)dataHash[TYPE];
                canClose = (bool)dataHash[CAN_CLOSE];
            }
            // A type matching neither case leaves the title, content and sprite as they were.
            switch (type) {
                case NoConnectionPopupType.NoConnection: {
                        _title.text = GlobalManager.languageManager.Get("NO_CONNECTION_POPUP_NO_CONNECTION_TITLE");
                        _content.text = GlobalManager.languageManager.Get("NO_CONNECTION_POPUP_NO_CONNECTION_CONTENT");
                        if (_image != null) {
                            _image.sprite = _noConnectionSprite;
                        }
                        break;
                    }

                case NoConnectionPopupType.Maintence: {
                        _title.text = GlobalManager.languageManager.Get("NO_CONNECTION_POPUP_MAINTENACE_TITLE");
                        _content.text = GlobalManager.languageManager.Get("NO_CONNECTION_POPUP_MAINTENACE_CONTENT");
                        if (_image != null) {
                            _image.sprite = _maintenaceSprite;
                        }
                        break;
                    }
            }
            // && binds tighter than ||, so the popup is closable when logged in and connected, or
            // when the caller asked for it. For example, logged in but disconnected with canClose
            // false gives false, which hides the close button and disables the back button.
            bool canClosePopup = GlobalManager.wsManager.IsLogin && GlobalManager.smartfoxManager.IsConnected || canClose;
            CloseButton.gameObject.SetActive(canClosePopup);
            IsSupportBackButton = canClosePopup;
        }

        virtual protected void _enterOfflineMode_ClickHandler(object sender, EventArgs e) {

        }
        #endregion
    }
}
