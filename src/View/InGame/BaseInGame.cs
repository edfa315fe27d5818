using System;
using Com.Obdalio.ServerOffline;
using Com.Obdalio.Smartfox.Game.Common;
using Com.Obdalio.View.InGame.Player;

namespace Com.Obdalio.View.InGame
{
	/// <summary>
	/// The table view of the in-game scene. Offline, it starts the game with the scene's offline
	/// server once its seats are bound.
	/// </summary>
	public abstract class BaseInGame : BaseView
	{
		/// <summary>
		/// The four seats: south, west, north, east.
		/// </summary>
		public BasePlayer[] Players;

		protected virtual void Awake()
		{
			GlobalManager.InGame = this;
		}

		protected virtual void Start()
		{
			Init();
			AddEvent();
			if (GlobalManager.GameManager.IsOffline) {
				GlobalManager.GameManager.InitOfflineMode(BaseServerOffline.Instance);
			}
			OnInitPlayer();
			if (GlobalManager.GameManager.IsOffline) {
				GlobalManager.GameManager.StartServerOffline();
			}
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			GlobalManager.GameManager.GameEndHandler += OnGameEndHandler;
			GlobalManager.GameManager.InitPlayerHandler += OnInitPlayerHandler;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			GlobalManager.GameManager.GameEndHandler -= OnGameEndHandler;
			GlobalManager.GameManager.InitPlayerHandler -= OnInitPlayerHandler;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (GlobalManager.InGame == this) {
				GlobalManager.InGame = null;
			}
		}

		/// <summary>
		/// The exit button: asks before leaving.
		/// </summary>
		public void ExitGame()
		{
			ShowPopUpConfirm();
		}

		protected abstract void ShowPopUpConfirm();

		/// <summary>
		/// Binds each seat to its player slot.
		/// </summary>
		protected abstract void OnInitPlayer();

		protected virtual void OnGameEndHandler(object sender, GameEndEventArgs e)
		{
		}

		private void OnInitPlayerHandler(object sender, EventArgs e)
		{
			OnInitPlayer();
		}
	}
}
