/*
 * Toggles a RectTransform panel from an open button and closes it from a close button. Start
 * subscribes to both buttons and hides the panel. Show works only while the panel is inactive: it
 * hides the open button's image, shows the panel and the close button, then raises ShowHandler
 * with this panel. Hide restores the open button image and raises no event.
 */
using Com.Obdalio.View.Component.Control;
using UnityEngine;
using DG.Tweening;
using System;

namespace Com.Obdalio.View.Component {
    public class SmallPanel : MonoBehaviour {
        [SerializeField]
        private EnhancedButton _openButton;
        [SerializeField]
        private EnhancedButton _closeButton;

        [SerializeField]
        private RectTransform _panel;

        public event Action<SmallPanel> ShowHandler;

        private void Start()
        {
            _openButton.ClickHandler += OnClickOpenButtonHandler;
            _closeButton.ClickHandler += OnClickCloseButtonHandler;
            _panel.gameObject.SetActive(false);
        }

        public void Show()
        {
            // This guard keeps a repeated Show from raising ShowHandler again.
            if (!_panel.gameObject.activeSelf) {
                _openButton.image.enabled = false;
                _panel.gameObject.SetActive(true);
                _closeButton.gameObject.SetActive(true);
                if (ShowHandler != null)
                    ShowHandler.Invoke(this);
            }
        }

        public void Hide()
        {
            _openButton.image.enabled = true;
            _closeButton.gameObject.SetActive(false);
            _panel.gameObject.SetActive(false);
        }

        private void OnClickCloseButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
        {
            Hide();
        }

        private void OnClickOpenButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
        {
            // The open button toggles the panel between shown and hidden.
            if (_panel.gameObject.activeSelf) {
                Hide();
            }
            else {
                Show();
            }
        }
    }
}
