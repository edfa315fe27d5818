/*
 * Controls the intro scene, choosing between the login menu and the game menu with its side bars.
 * OnInit plays sounds and initialises every child view. If the game has already started, it shows
 * one of the two screens at once; otherwise the controller's start event does this later. After
 * that, web service and controller events switch screens: readiness shows the game menu, while
 * disconnects, failed connections and failed authorization return to login.
 */
using Com.Obdalio.Helper;
using Com.Obdalio.Sound;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Widget;
using Com.Obdalio.WebService;
using System;
using UnityEngine;

namespace Com.Obdalio.View.Intro
{
    public class Intro : SceneView.BaseSceneView
    {
        /// <summary>
        /// This is set in Awake, so it points at the intro that woke most recently.
        /// </summary>
        public static Intro Instance;

        public Com.Obdalio.View.Intro.GameMenu.BaseGameMenu GameMenu;
        public LoginMenu LoginMenu;
        public ArenaPanel ArenaPanel;

        [SerializeField]
        private TopBar _topbar;
        [SerializeField]
        private BottomBar _friendBar;

        /// <summary>
        /// Because it is static, it keeps its value across scene loads, so the splash sound plays
        /// only on the first initialisation in a run.
        /// </summary>
        private static bool _playIntroSound = true;

        void Awake()
        {
            Instance = this;
        }

        void OnStartGameHandler(object sender, EventArgs e)
        {
            Show();
        }

        protected override void OnInit()
        {
            base.OnInit();
            if (_playIntroSound)
            {
                _playIntroSound = false;
                GlobalManager.soundManager.Play(SoundID.Splash, false, 0f, true);
            }

            GlobalManager.soundManager.Play(SoundID.Background, true, 0f, false);
            GameMenu.Init();
            LoginMenu.Init();
            // ArenaPanel is optional, and every use of it is null-checked.
            if(ArenaPanel != null)
            {
                ArenaPanel.Init();
            }
            _topbar.Init();
            _friendBar.Init();
            LoginMenu.Initialize();

            if (GlobalManager.controller.IsStartGame)
            {
                Show();
            }
        }

        private void Show()
        {
            if (GlobalManager.wsManager.IsLogin)
            {
                ShowGameMenu();
            }
            else
            {
                ShowLoginPage();
            }
        }

        private void ShowLoginPage()
        {
            // While auto-login is on, no path through this method shows the login page.
            if (!GlobalManager.controller.IsAutoLogin)
            {
                LoginMenu.Show(1f, 0f);
            }
        }

        private void HideLoginPage()
        {
            LoginMenu.Hide(0.5f, 0f);
        }

        private void ShowGameMenu()
        {
            AnalyticsHelper.Instance.TrackHomeScreenOpen();
            AnalyticsHelper.Instance.TrackHomeScreen();
            GameMenu.Show();
            if(ArenaPanel != null)
            {
                ArenaPanel.Show();
            }
            _topbar.Show();
            _friendBar.Show();
        }

        private void HideGameMenu()
        {
            GameMenu.Hide();
            if(ArenaPanel != null)
            {
                ArenaPanel.Hide();
            }
            _topbar.Hide(false);
            _friendBar.Hide(false);
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            GlobalManager.controller.StartGameHandler += OnStartGameHandler;
            GlobalManager.controller.DisconnectHandler += OnDisconnectHandler;
            GlobalManager.wsManager.ReadyHandler += OnWebServiceReadyHandler;
            GlobalManager.wsManager.ConnectionFailedHandler += OnDisconnectHandler;
            GlobalManager.wsManager.FailAuthorizedHandler += OnFailAuthorizedHandler;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            GlobalManager.controller.StartGameHandler -= OnStartGameHandler;
            GlobalManager.controller.DisconnectHandler -= OnDisconnectHandler;
            GlobalManager.wsManager.ReadyHandler -= OnWebServiceReadyHandler;
            GlobalManager.wsManager.ConnectionFailedHandler -= OnDisconnectHandler;
            GlobalManager.wsManager.FailAuthorizedHandler -= OnFailAuthorizedHandler;
        }

        /// <summary>
        /// Failed authorization shows login but, unlike a disconnect, leaves the game menu as it
        /// is.
        /// </summary>
        private void OnFailAuthorizedHandler(object sender, EventArgs e)
        {
            ShowLoginPage();
        }

        private void OnWebServiceReadyHandler(object sender, EventArgs e)
        {
            ShowGameMenu();
            HideLoginPage();
        }

        /// <summary>
        /// Both the controller's disconnect event and the web service's connection failure call
        /// this handler.
        /// </summary>
        private void OnDisconnectHandler(object sender, EventArgs e)
        {
            ShowLoginPage();
            HideGameMenu();
        }
    }
}
