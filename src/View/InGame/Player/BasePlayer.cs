using UnityEngine;
using UnityEngine.UI;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Common;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Component.Control;

namespace Com.Obdalio.View.InGame.Player
{
	/// <summary>
	/// A seat of the table: the player's name, avatar and score, the turn's countdown and
	/// highlight; an empty seat of an online table offers the invite button.
	/// </summary>
	public abstract class BasePlayer : BaseView
	{
		public Text NameLabel;
		public Text ScoreLabel;
		public PlayerAvatar Avatar;
		public Clock CountTime;
		public GameObject ActiveBorder;
		public EnhancedButton InviteButton;

		public BasePlayerInfo PlayerInfoData {
			get;
			protected set;
		}

		/// <summary>
		/// Binds the seat to a player slot of the game manager; null hides the seat.
		/// </summary>
		public void SetPlayerData(BasePlayerInfo playerInfo)
		{
			PlayerInfoData = playerInfo;
			if (playerInfo == null) {
				RemoveEvent();
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			Init();
			AddEvent();
			ResetDataGame();
			UpdatePlayer();
		}

		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			InviteButton.ClickHandler += OnClickInviteButton;
		}

		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			InviteButton.ClickHandler -= OnClickInviteButton;
		}

		protected void OnPlayerJoinHandler(object sender, PlayerEventArgs e)
		{
			if (e.Player == PlayerInfoData) {
				UpdatePlayer();
			}
		}

		protected void OnPlayerLeaveHandler(object sender, PlayerEventArgs e)
		{
			if (e.Player == PlayerInfoData) {
				ResetDataGame();
				UpdatePlayer();
			}
		}

		private void UpdatePlayer()
		{
			bool hasData = PlayerInfoData.HasData;
			NameLabel.text = hasData ? PlayerInfoData.UserInfoData.Name : string.Empty;
			if (hasData) {
				Avatar.UpdateData(PlayerInfoData.UserInfoData);
			} else {
				Avatar.Reset();
			}
			Avatar.gameObject.SetActive(hasData);
			ScoreLabel.gameObject.SetActive(hasData);
			InviteButton.gameObject.SetActive(!hasData && !GlobalManager.GameManager.IsOffline);
		}

		/// <summary>
		/// Starts the turn's countdown, or stops it at 0; a stopped countdown also takes the turn's
		/// highlight off unless keepEffect.
		/// </summary>
		public void SetCountTime(short second, short millisecond, bool keepEffect)
		{
			if (second > 0 || millisecond > 0) {
				CountTime.StartTime(second, millisecond);
			} else {
				CountTime.StopTime();
				if (!keepEffect) {
					ActiveBorder.SetActive(false);
				}
			}
		}

		public void ActiveEffect()
		{
			ActiveBorder.SetActive(true);
		}

		protected virtual void ResetDataGame()
		{
			SetCountTime(0, 0, false);
		}

		protected virtual void OnClickInviteButton(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
		}
	}
}
