using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Com.Obdalio.Data;
using Com.Obdalio.Common;
using Com.Obdalio.Helper;
using Com.Obdalio.Smartfox;
using Com.Obdalio.Storage;
using Com.Obdalio.View.Popup;
using Com.Obdalio.WebService;

namespace Com.Obdalio
{
	/// <summary>
	/// Starts the game and follows its connection: game server connection, version check, auto
	/// login with a stored token, game server login after the web service login, logout. Lives on
	/// a kept object of the Intro scene; a copy built by a later load of Intro removes itself.
	/// </summary>
	public class Controller : MonoBehaviour
	{
		public static Controller Instance;

		private const string INTRO_SCENE = "Intro";

		#region Events
		public event EventHandler ServerConnectedHandler;
		public event EventHandler InternetConnectionErrorHandler;
		public event EventHandler WebserviceUnavailableHandler;
		public event EventHandler DropVersionHandler;
		public event EventHandler StartGameHandler;
		public event EventHandler DisconnectHandler;
		#endregion

		public bool IsStartGame { get; private set; }

		/// <summary>
		/// True while the login with the stored token runs; the login page stays hidden meanwhile.
		/// </summary>
		public bool IsAutoLogin { get; private set; }

		private bool _isLoadingScene;
		private bool _isWaitingParameter;

		#region Unity
		void Awake()
		{
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad(gameObject);
			CreateManagers();

			// Subscribed here, before any view of the scene starts, so the controller's state is
			// up to date when the views hear the same events.
			GlobalManager.smartfoxManager.ConnectionHandler += OnConnection;
			GlobalManager.smartfoxManager.LoginHandler += OnSmartfoxLogin;
			GlobalManager.smartfoxManager.ReconnectedHandler += OnSmartfoxReconnected;
			GlobalManager.parameterManager.UpdateParameterHandler += OnUpdateParameter;
			GlobalManager.smartfoxManager.AlreadyLoginHandler += OnSmartfoxLoginRefused;
			GlobalManager.smartfoxManager.ConnectionRefusedHandler += OnSmartfoxLoginRefused;
			GlobalManager.wsManager.LoginCompleteHandler += OnWebServiceLogin;
			GlobalManager.wsManager.FailAuthorizedHandler += OnFailAuthorized;
			GlobalManager.wsManager.ConnectionFailedHandler += OnWebServiceConnectionFailed;
		}

		void Start()
		{
			AnalyticsHelper.Instance.Start();
			AnalyticsHelper.Instance.TrackFirstOpen();
			// The ads helper builds its own kept object on first touch.
			FreeAdsHelper ads = FreeAdsHelper.Instance;

			GlobalManager.smartfoxManager.Connect();
		}

		/// <summary>
		/// Game server events wait while a scene loads, so the new scene's views hear them.
		/// </summary>
		void Update()
		{
			if (!_isLoadingScene)
			{
				GlobalManager.smartfoxManager.ProcessEvents();
			}
		}

		void OnDestroy()
		{
			if (Instance != this)
			{
				return;
			}
			Instance = null;
			GlobalManager.smartfoxManager.ConnectionHandler -= OnConnection;
			GlobalManager.smartfoxManager.LoginHandler -= OnSmartfoxLogin;
			GlobalManager.smartfoxManager.ReconnectedHandler -= OnSmartfoxReconnected;
			GlobalManager.parameterManager.UpdateParameterHandler -= OnUpdateParameter;
			GlobalManager.smartfoxManager.AlreadyLoginHandler -= OnSmartfoxLoginRefused;
			GlobalManager.smartfoxManager.ConnectionRefusedHandler -= OnSmartfoxLoginRefused;
			GlobalManager.wsManager.LoginCompleteHandler -= OnWebServiceLogin;
			GlobalManager.wsManager.FailAuthorizedHandler -= OnFailAuthorized;
			GlobalManager.wsManager.ConnectionFailedHandler -= OnWebServiceConnectionFailed;
		}
		#endregion

		/// <summary>
		/// Each game server manager registers its command prefix when it is created; they are all
		/// created now, so that no response comes before its manager.
		/// </summary>
		private void CreateManagers()
		{
			object[] managers =
			{
				GlobalManager.parameterManager,
				GlobalManager.chatManager,
				GlobalManager.TableManager,
				GlobalManager.GameManager,
				GlobalManager.InvitationManager,
				GlobalManager.ArenaManager
			};
		}

		#region Public
		/// <summary>
		/// Forgets the stored token, leaves both servers' sessions and goes back to the login page.
		/// </summary>
		public void Logout()
		{
			StorageManager.Save(StorageKey.ObdalioToken, string.Empty);
			IsAutoLogin = false;
			_isWaitingParameter = false;
			GlobalManager.wsManager.Logout();
			GlobalManager.smartfoxManager.Logout();
			OnDisconnect();
		}

		public void StartLoadScene()
		{
			_isLoadingScene = true;
			GlobalManager.popupManager.HideAllPopups();
		}

		/// <summary>
		/// Back at Intro after an offline game, the connection is tried again: it ends in the game
		/// or in the no-connection popup, from which offline play starts again.
		/// </summary>
		public void EndLoadScene()
		{
			_isLoadingScene = false;
			if (!IsStartGame && !GlobalManager.smartfoxManager.IsConnected && SceneManager.GetActiveScene().name == INTRO_SCENE)
			{
				GlobalManager.smartfoxManager.Connect();
			}
		}
		#endregion

		#region Flow
		private void OnConnection(object sender, NetworkArgs e)
		{
			// Only the first connection starts the game; reconnections are SmartfoxManager's. A
			// connection that fails later (a login with the game server down) goes back to the start
			// with no connection.
			if (IsStartGame && e.HasConnection)
			{
				return;
			}
			if (e.HasConnection)
			{
				OnServerConnected();
				GlobalManager.wsManager.Config.CheckVersion(OnVersionChecked);
			}
			else
			{
				IsStartGame = false;
				GlobalManager.wsManager.Logout();
				GlobalManager.smartfoxManager.Logout();
				OnInternetConnectionError();
				GlobalManager.popupManager.ShowPopup(PopupName.NoConnectionPopup, NoConnectionPopup.BuildData(NoConnectionPopupType.NoConnection));
			}
		}

		private void OnVersionChecked(ResponseCode code)
		{
			switch (code)
			{
				case ResponseCode.Ok:
					StartGame();
					break;
				case ResponseCode.VersionDropped:
					OnDropVersion();
					break;
				default:
					OnWebserviceUnavailable();
					GlobalManager.popupManager.ShowPopup(PopupName.NoConnectionPopup, NoConnectionPopup.BuildData(NoConnectionPopupType.Maintence));
					break;
			}
		}

		private void StartGame()
		{
			string token = StorageManager.Load(StorageKey.ObdalioToken, string.Empty);
			IsAutoLogin = !string.IsNullOrEmpty(token) && StorageManager.HasKey(StorageKey.LoginType);
			IsStartGame = true;
			OnStartGame();
			if (IsAutoLogin)
			{
				GlobalManager.wsManager.LoginByToken(token);
			}
		}

		/// <summary>
		/// The web service knows the player: log into the game server with its token; the web
		/// service is ready once the game server sent the parameters.
		/// </summary>
		private void OnWebServiceLogin(object sender, EventArgs e)
		{
			GlobalManager.smartfoxManager.Login(GlobalManager.wsManager.Token);
		}

		/// <summary>
		/// The game server sends the parameters right after the login; the menu needs them, so the
		/// web service is ready once they came.
		/// </summary>
		private void OnSmartfoxLogin(object sender, EventArgs e)
		{
			_isWaitingParameter = true;
		}

		/// <summary>
		/// The connection is back: the no-connection popup shown during the outage goes.
		/// </summary>
		private void OnSmartfoxReconnected(object sender, EventArgs e)
		{
			GlobalManager.popupManager.HidePopup(PopupName.NoConnectionPopup, false);
		}

		private void OnUpdateParameter(object sender, EventArgs e)
		{
			if (_isWaitingParameter)
			{
				_isWaitingParameter = false;
				IsAutoLogin = false;
				GlobalManager.wsManager.Ready();
			}
		}

		private void OnSmartfoxLoginRefused(object sender, EventArgs e)
		{
			Logout();
		}

		private void OnFailAuthorized(object sender, WSManager.AuthorizedEventArgs e)
		{
			IsAutoLogin = false;
			StorageManager.Save(StorageKey.ObdalioToken, string.Empty);
		}

		private void OnWebServiceConnectionFailed(object sender, EventArgs e)
		{
			IsAutoLogin = false;
		}
		#endregion

		#region Raise
		protected virtual void OnServerConnected()
		{
			if (ServerConnectedHandler != null)
			{
				ServerConnectedHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnInternetConnectionError()
		{
			if (InternetConnectionErrorHandler != null)
			{
				InternetConnectionErrorHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnWebserviceUnavailable()
		{
			if (WebserviceUnavailableHandler != null)
			{
				WebserviceUnavailableHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnDropVersion()
		{
			if (DropVersionHandler != null)
			{
				DropVersionHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnStartGame()
		{
			if (StartGameHandler != null)
			{
				StartGameHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnDisconnect()
		{
			if (DisconnectHandler != null)
			{
				DisconnectHandler(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
