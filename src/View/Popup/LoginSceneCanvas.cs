/*
 * A single loading-screen canvas that persists across scene loads and covers the screen while the
 * app connects, then fades out. Awake keeps only the first instance. Start sets the starting
 * opacity, caches whether a login token is stored, and calls AddEvent; OnAddEvent subscribes the
 * handlers to connection and web-service events. Each handler either ignores the event or calls
 * ShowEffect, which starts the fade-out coroutine at most once per instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Com.Obdalio.Storage;
using Com.Obdalio.View.Component;
using Com.Obdalio.WebService;

namespace Com.Obdalio.View.Popup
{
    public class LoginSceneCanvas : BaseView
    {
        public CanvasGroup CanvasGroup;
        public Text LoadingContent;
        /// <summary>
        /// Set once in Start, so the token-dependent handlers act on the storage state at startup,
        /// not on later changes.
        /// </summary>
        private bool _hasLoginToken;
        /// <summary>
        /// ShowEffect clears this flag, so the fade coroutine runs at most once.
        /// </summary>
        private bool _isShowFadeEffect = true;
        private static LoginSceneCanvas _instance;

        //-------------------
        // Private Function
        //-------------------
        void Awake()
        {
            // A later copy, for example one created when a scene containing this canvas loads
            // again, destroys itself, so the first canvas and its subscriptions stay.
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            LoadingContent.gameObject.SetActive(false);
            LoadingContent.text = string.Empty;

            // When the user is already logged in, the canvas starts invisible; a later ShowEffect
            // still runs the fade on it.
            if (GlobalManager.wsManager.IsLogin == true)
            {
                CanvasGroup.alpha = 0.0f;
            }
            else
            {
                if (_isShowFadeEffect == true)
                {
                    CanvasGroup.alpha = 1.0f;
                }
            }

            _hasLoginToken = HasLoginToken();
            AddEvent();
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            GlobalManager.smartfoxManager.AlreadyLoginHandler          += OnAlreadyLogin;
            GlobalManager.smartfoxManager.ConnectionRefusedHandler     += OnConnectionRefused;
            GlobalManager.wsManager.FailAuthorizedHandler              += OnFailAuthorized;
            GlobalManager.wsManager.ReadyHandler                       += OnWebserviceReady;
            GlobalManager.controller.WebserviceUnavailableHandler      += OnWebserviceUnavailable;
            GlobalManager.controller.InternetConnectionErrorHandler    += OnInternetConnectionError;
            GlobalManager.controller.ServerConnectedHandler            += OnServerConnected;
            GlobalManager.controller.DropVersionHandler                += OnDropVersion;
        }

        //-------------------
        // Event Handlers
        //-------------------
        void OnConnectionRefused(object sender, System.EventArgs e)
        {
            ShowEffect();
        }

        void OnDropVersion(object sender, System.EventArgs e)
        {
            ShowEffect();
        }

        /// <summary>
        /// Only fades when a token was stored at startup; without one this event is ignored.
        /// </summary>
        void OnFailAuthorized(object sender, WSManager.AuthorizedEventArgs e)
        {
            if (_hasLoginToken == true)
            {
                ShowEffect();
            }
        }

        void OnServerConnected(object sender, System.EventArgs e)
        {
            // Reads storage again instead of using the cached flag. With no token the cover fades;
            // with a token it stays and only the connecting text is set.
            if (HasLoginToken() == false)
            {
                ShowEffect();
            }
            else
            {
                UpdateTipsContent();
            }
        }

        void OnAlreadyLogin(object sender, System.EventArgs e)
        {
            if (_hasLoginToken == true)
            {
                ShowEffect();
            }
        }

        void OnInternetConnectionError(object sender, System.EventArgs e)
        {
            ShowEffect();
        }

        void OnWebserviceUnavailable(object sender, System.EventArgs e)
        {
            ShowEffect();
        }

        void OnWebserviceReady(object sender, System.EventArgs e)
        {
            if (_hasLoginToken == true)
            {
                ShowEffect();
            }
        }

        void ShowEffect()
        {
            if (_isShowFadeEffect == true)
            {
                _isShowFadeEffect = false;
                StartCoroutine(Hide());
            }
        }

        void UpdateTipsContent()
        {
            string localeInLocal = GlobalManager.languageManager.GetLocaleInLocal();

            // Any locale other than "en_US" gets the French text.
            if (localeInLocal == "en_US")
            {
                LoadingContent.text = "Connecting...";
            }
            else
            {
                LoadingContent.text = "Connexion en cours...";
            }
        }

        bool HasLoginToken()
        {
            string token = StorageManager.Load(StorageKey.ObdalioToken, string.Empty);
            // Both a non-empty token and a stored login type are required for true.
            return !string.IsNullOrEmpty(token) && StorageManager.HasKey(StorageKey.LoginType);
        }

        //-------------
        // Coroutine
        //-------------
        public IEnumerator Hide()
        {
            // A zero-second wait still yields, so the fade starts on a later frame rather than
            // inside the event handler.
            yield return new WaitForSeconds(0.0f);
            // Fades this canvas's transform out over half a second.
            TweenView.FadeOut(this.transform, 0.5f).Start();
        }
    }
}
