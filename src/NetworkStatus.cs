/*
 * Shows a network-status indicator that fades in when the connection drops and fades out once it
 * returns. It reacts to connection events from the smartfox manager and hides on controller
 * disconnect. Start subscribes to both events, then either sets the icon at once from the current
 * connection state or, if not logged in, hides it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Com.Obdalio.Smartfox;
using Com.Obdalio.View;

namespace Com.Obdalio
{
    public class NetworkStatus : BaseView
    {
        [SerializeField]
        private CanvasGroup _root;

        [SerializeField]
        private Image _imageAlert;

        [SerializeField]
        private Image _image;

        // Start is called before the first frame update
        private void Start()
        {
            AddEvent();

            // Without a login the indicator stays hidden until the first connection event arrives.
            if (Data.Model.Instance.HasLogin)
            {
                UpdateIcon(GlobalManager.smartfoxManager.HasInternet, true);
            }
            else
            {
                Hide();
            }
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();

            GlobalManager.smartfoxManager.NetworkConnectionHandler += Instance_NetworkConnectionHandler;
            GlobalManager.controller.DisconnectHandler += Controller_DisconnectHandler;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();

            GlobalManager.smartfoxManager.NetworkConnectionHandler -= Instance_NetworkConnectionHandler;
            GlobalManager.controller.DisconnectHandler -= Controller_DisconnectHandler;
        }

        private void Controller_DisconnectHandler(object sender, System.EventArgs e)
        {
            Hide();
        }

        private void Instance_NetworkConnectionHandler(object sender, NetworkArgs e)
        {
            UpdateIcon(e.HasConnection);
        }

        /// <summary>
        /// Passing instantly zeroes every duration and the delay. Offline shows the root fully
        /// opaque with the image at half alpha; online restores the image first.
        /// </summary>
        private void UpdateIcon(bool hasConnection, bool instantly = false)
        {
            if (!hasConnection)
            {
                _root.gameObject.SetActive(true);

                _root.DOFade(1.0f, instantly ? 0.0f : 0.5f);
                _image.DOFade(0.5f, instantly ? 0.0f : 0.5f);
            }
            else
            {
                _image.DOFade(1.0f, instantly ? 0.0f : 0.5f);
                // The 3-second delay keeps the recovered icon visible briefly, and the root is
                // deactivated only after its fade finishes.
                _root.DOFade(0.0f, instantly ? 0.0f : 0.5f).SetDelay(instantly ? 0.0f : 3.0f).OnComplete(() =>
                {
                    _root.gameObject.SetActive(false);
                });
            }

            _imageAlert.gameObject.SetActive(!hasConnection);
        }

        private void Hide()
        {
            _root.gameObject.SetActive(false);
            // A zero-length fade sets alpha to 0, so a later fade-in starts from transparent.
            _root.DOFade(0.0f, 0.0f);
        }
    }
}
