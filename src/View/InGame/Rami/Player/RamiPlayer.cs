/*
 * Keeps one seat's score label and turn countdown in step with game-manager events at a Rami
 * table. Initialize stores the seat's player info and runs Init. The OnAddEvent and OnRemoveEvent
 * overrides add and remove the same nine handlers. Score values arrive from reconnect, buyback and
 * round-end events, and each handler picks this seat's value by PlayerId before writing it through
 * SetScore. A countdown starts when this seat becomes the active player and is set back to zero on
 * deactivation, round end and game end.
 */
using System;
using UnityEngine;
using Com.Obdalio.Smartfox.Game.Rami;
using DG.Tweening;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Common;
using Com.Obdalio.Helper;
using Com.Obdalio.View.InGame.Player;

namespace Com.Obdalio.View.InGame.Rami.Player
{
    public class RamiPlayer : BasePlayer
    {
        /// <summary>
        /// PlayerInfoData is assigned before Init runs, so anything Init reads already sees this
        /// seat's data.
        /// </summary>
        public void Initialize(RamiPlayerInfo ramiPlayerInfo)
        {
            PlayerInfoData = ramiPlayerInfo;
            Init();
        }
       
        /// <summary>
        /// Each subscription here has a matching removal in OnRemoveEvent; adding one without the
        /// other leaves the handler attached after this view stops listening.
        /// </summary>
        protected override void OnAddEvent()
        {
            base.OnAddEvent();

            GlobalManager.GameManager.PlayerJoinHandler += OnPlayerJoinHandler;
            GlobalManager.GameManager.PlayerLeaveHandler += OnPlayerLeaveHandler;
            GlobalManager.GameManager.PlayerActiveHandler += OnPlayerActiveHandler;
            GlobalManager.GameManager.PlayerDeactiveHandler += OnPlayerDeactiveHandler;
            GlobalManager.GameManager.GameEndHandler += OnGameEndHandler;
            GlobalManager.GameManager.RoundEndHandler += OnRoundEndHandler;
            // The buyback event goes to the score handler because a buyback message carries the
            // buying player's new point total.
            GlobalManager.GameManager.BuybackActionHandler += OnScoreChangeHandler;
            GlobalManager.GameManager.ReconnectHandler += OnReconnectHandler;
            GlobalManager.GameManager.GameStartHandler += GameManager_GameStartHandler;
        }

        private void OnReconnectHandler(object sender, ReconnectArgs e)
        {

            // TotalPoints is indexed by PlayerId; a null or empty list, or a negative PlayerId for
            // an empty seat, leaves the label unchanged.
            if (e.TotalPoints != null && e.TotalPoints.Count > 0 && PlayerInfoData.PlayerId > -1)
            {
                SetScore(e.TotalPoints[PlayerInfoData.PlayerId]);
            }
        }

        protected override void ResetDataGame()
        {
            base.ResetDataGame();
          
            // After a reset the label reads zero over the target, e.g. "0\n500" when EndGamePoint
            // is 500.
            SetScore(0);
        }
        private void SetScore(int point)
        {
            // Current points go on the first line and the table's end-game point on the second,
            // e.g. 120 with EndGamePoint 500 shows "120\n500".
            ScoreLabel.text = point + "\n" + GlobalManager.TableManager.EndGamePoint;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();

            GlobalManager.GameManager.PlayerJoinHandler -= OnPlayerJoinHandler;
            GlobalManager.GameManager.PlayerLeaveHandler -= OnPlayerLeaveHandler;
            GlobalManager.GameManager.PlayerActiveHandler -= OnPlayerActiveHandler;
            GlobalManager.GameManager.PlayerDeactiveHandler -= OnPlayerDeactiveHandler;
            GlobalManager.GameManager.GameEndHandler -= OnGameEndHandler;
            GlobalManager.GameManager.RoundEndHandler -= OnRoundEndHandler;
            GlobalManager.GameManager.BuybackActionHandler -= OnScoreChangeHandler;
            GlobalManager.GameManager.ReconnectHandler -= OnReconnectHandler;
            GlobalManager.GameManager.GameStartHandler -= GameManager_GameStartHandler;
        }

        private void GameManager_GameStartHandler(object sender, EventArgs e)
        {
            // Only an occupied seat in an offline game is zeroed at game start; online, this
            // handler leaves the label as it is.
            if (this.PlayerInfoData.HasData)
            {
                if (GlobalManager.GameManager.IsOffline)
                {
                    this.SetScore(0);
                }
                
            }
        }

        private void OnScoreChangeHandler(object sender, RamiGameManager.BuybackArgs e)
        {
            // Every seat receives every buyback event; only the seat whose PlayerId matches the
            // buying player updates its label.
            if (e.Message.BuybackPlayerId == PlayerInfoData.PlayerId)
            {
                SetScore(e.Message.Point);
            }
        }

        private void OnGameEndHandler(object sender, GameEndEventArgs e)
        {
            SetCountTime(0, 0, false);
        }

        private void OnDrawHandler(object sender, RamiGameManager.DrawEventArgs e)
        {
            var message = e.Message;
            if (PlayerInfoData.PlayerId == message.PlayerId)
            {
            }
        }

        private void OnPlayerActiveHandler(object sender, EventArgs e)
        {
            // A non-NPC active seat gets a countdown of WaitingTime in whole seconds by integer
            // division, e.g. 15000 gives 15 and 15500 also gives 15.
            if (!PlayerInfoData.IsNPC && GlobalManager.GameManager.ActivePlayer == PlayerInfoData)
            {
                SetCountTime((short)(GlobalManager.GameManager.WaitingTime / 1000), 0, false);
            }

            // This check is separate from the one above, so the active effect also plays for an
            // NPC seat, but not while reconnecting.
            if (!GlobalManager.GameManager.Reconnect && PlayerInfoData == GlobalManager.GameManager.ActivePlayer)
            {
                ActiveEffect();
            }
        }

        private void OnPlayerDeactiveHandler(object sender, EventArgs e)
        {
            SetCountTime(0, 0, false);
        }

        private void OnRoundEndHandler(object sender, RamiGameManager.EndRoundEventArgs e)
        {
            // Empty seats are skipped; an occupied seat reads its total from the round-end message
            // by PlayerId and resets its countdown.
            if (PlayerInfoData.HasData)
            {
                SetScore(e.Message.TotalPoints[PlayerInfoData.PlayerId]);
                SetCountTime(0, 0, false);
            }
        }

        protected override void OnClickInviteButton(object sender, Component.Control.EnhancedButton.PointerEventDataEventArgs e)
        {
            // The invitation is sent from the callback given to Show, using the chosen friend's
            // AccountId.
            InviteFriend.IngameInviteFriend.Instance.Show((friend) =>
            {
                GlobalManager.InvitationManager.SendGameInvitationInGame(friend.AccountId, false);
            });
        }
    }
}
