/*
 * Runs the table-level view of a Rami game: it fills the four seat views from the game manager,
 * hides seats that are empty or whose player was kicked, and routes round and game results to
 * popups. Seat views are reached in Players through the fixed indices for south, west, north and
 * east. OnInitPlayer chooses which seats get data according to the table variant. OnRoundStart
 * then hides the west, north and east seats that have no data, and OnRoundEnd chooses between a
 * buyback offer and the round summary. Leaving goes through a confirmation popup whose wording
 * depends on whether an Elo penalty applies.
 */
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Game.Common;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View.Component.Particle;
using UnityEngine;
using System.Collections;
namespace Com.Obdalio.View.InGame.Rami
{
    public class RamiGame : BaseInGame
    {
        /// <summary>
        /// These indices select the seat view in Players for each compass seat.
        /// </summary>
        private const sbyte SOUTH = 0;
        private const sbyte WEST = 1;
        private const sbyte NORTH = 2;
        private const sbyte EAST = 3;

        /// <summary>
        /// A new copy of this effect is created for each win-rummy event.
        /// </summary>
        public ParticleAnimatorEffect RamiEffect;

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            GlobalManager.GameManager.RoundEndHandler += OnRoundEnd;
            GlobalManager.GameManager.RoundStartHandler += OnRoundStart;
            GlobalManager.GameManager.PlayerKickedHandler += OnPlayerKicked;
            GlobalManager.GameManager.WinRummyHandler += OnWinRummy;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            GlobalManager.GameManager.RoundEndHandler -= OnRoundEnd;
            GlobalManager.GameManager.RoundStartHandler -= OnRoundStart;
            GlobalManager.GameManager.PlayerKickedHandler -= OnPlayerKicked;
            GlobalManager.GameManager.WinRummyHandler -= OnWinRummy;
        }

        private void OnRoundStart(object sender, RamiGameManager.DealCardsEventArgs e)
        {
            // The south seat is never checked here, so it stays visible; the other seats are
            // hidden when the game manager has no player for them or the player has no data, and
            // nothing in this class shows them again.
            if (GlobalManager.GameManager.West == null || !GlobalManager.GameManager.West.HasData)
            {
                Players[WEST].gameObject.SetActive(false);
            }

            if (GlobalManager.GameManager.North == null || !GlobalManager.GameManager.North.HasData)
            {
                Players[NORTH].gameObject.SetActive(false);
            }

            if (GlobalManager.GameManager.East == null || !GlobalManager.GameManager.East.HasData)
            {
                Players[EAST].gameObject.SetActive(false);
            }
        }

        private void OnWinRummy(object sender, System.EventArgs e)
        {
            // Each copy is placed under this view at its origin with unit scale and is not tracked
            // after it is created.
            var effect = Instantiate(RamiEffect);
            effect.transform.SetParent(this.transform);
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = Vector3.zero;
        }

        private void OnRoundEnd(object sender, RamiGameManager.EndRoundEventArgs e)
        {
            // Closes any open leave confirmation before the round result is shown.
            GlobalManager.popupManager.HidePopup(PopupName.ConfirmationPopup, false);

            var message = e.Message;
            // Online with eliminated players, only the local player gets the buyback offer, and
            // only when more than two players remain. Otherwise the round summary is shown.
            if (!GlobalManager.GameManager.IsOffline && message.EndedPlayerID != null && message.EndedPlayerID.Length > 0)
            {
                // The loop returns on the first match; with exactly two players left, the local
                // player's elimination falls through to the round summary instead.
                for (int i = 0; i < message.EndedPlayerID.Length; i++)
                {
                    if (message.EndedPlayerID[i] == GlobalManager.GameManager.MyPlayer.PlayerId &&
                        GlobalManager.GameManager.CurrentNumberPlayer > 2)
                    {
                        GlobalManager.popupManager.ShowPopup(PopupName.BuybackPopup, message);
                        return;
                    }
                }
            }
            // Reached offline, when no player ended the round, or when the local player gets no
            // buyback offer; the full message goes to the summary.
            GlobalManager.popupManager.ShowPopup(PopupName.RoundEndPopup, e.Message);
        }

        private void OnPlayerKicked(object sender, PlayerEventArgs e)
        {
            // All four seats are checked independently, seat views without player data are
            // skipped, and every seat whose player id matches the kicked player is hidden.
            if (Players[SOUTH].PlayerInfoData != null && Players[SOUTH].PlayerInfoData.PlayerId == e.Player.PlayerId)
            {
                Players[SOUTH].gameObject.SetActive(false);
            }

            if (Players[WEST].PlayerInfoData != null && Players[WEST].PlayerInfoData.PlayerId == e.Player.PlayerId)
            {
                Players[WEST].gameObject.SetActive(false);
            }

            if (Players[NORTH].PlayerInfoData != null && Players[NORTH].PlayerInfoData.PlayerId == e.Player.PlayerId)
            {
                Players[NORTH].gameObject.SetActive(false);

            }

            if (Players[EAST].PlayerInfoData != null && Players[EAST].PlayerInfoData.PlayerId == e.Player.PlayerId)
            {
                Players[EAST].gameObject.SetActive(false);

            }
        }

        protected override void ShowPopUpConfirm()
        {
            // The popup's yes or no result is passed as a bool to GameManager.Quit.
            System.Action<bool> confirmHandler = GlobalManager.GameManager.Quit;
            System.Collections.Hashtable data = new System.Collections.Hashtable();
            data.Add("title", GlobalManager.languageManager.Get("RAMI_GAME_LEAVE_TITLE"));

            // With a positive EloPenalty the message is the warning text with "XXX" replaced by
            // the penalty, e.g. 25 puts "25" in its place; the buttons then read QUIT and
            // CONTINUE, and the account's FacebookId is added. Otherwise the plain info text is
            // shown with YES and NO.
            if (GlobalManager.GameManager.EloPenalty > 0)
            {
                data.Add("facebookId", GlobalManager.wsManager.Account.Profile.FacebookId);
                data.Add("message", GlobalManager.languageManager.Get("RAMI_GAME_LEAVE_WARNING").Replace("XXX", GlobalManager.GameManager.EloPenalty.ToString()));
                data.Add("yesText", GlobalManager.languageManager.Get("QUIT"));
                data.Add("noText", GlobalManager.languageManager.Get("CONTINUE"));
                data.Add("handler", confirmHandler);
            }
            else
            {
                data.Add("message", GlobalManager.languageManager.Get("RAMI_GAME_LEAVE_INFO"));
                data.Add("yesText", GlobalManager.languageManager.Get("YES"));
                data.Add("noText", GlobalManager.languageManager.Get("NO"));
                data.Add("handler", confirmHandler);
            }

            GlobalManager.popupManager.ShowPopup(PopupName.ConfirmationPopup, data);
        }

        protected override void OnGameEndHandler(object sender, GameEndEventArgs e)
        {
            base.OnGameEndHandler(sender, e);
            GlobalManager.popupManager.HidePopup(PopupName.RoundEndPopup, false);
            // The base handling runs first and any round summary is closed; e.Message must be a
            // RamiGameEndMessage, because the cast throws on any other type.
            GlobalManager.popupManager.ShowPopup(PopupName.EndGamePopup, (RamiGameEndMessage)e.Message);
        }

        protected override void OnInitPlayer()
        {
            // Any and FourPlayer fill all four seats; TwoPlayer fills south and north and sets
            // west and east to null; ThreePlayer sets only west to null. A variant not listed
            // leaves the seats untouched.
            switch (GlobalManager.TableManager.Variant)
            {
                case RamiGameVariant.Any:
                case RamiGameVariant.FourPlayer:

                    Players[SOUTH].SetPlayerData(GlobalManager.GameManager.South);
                    Players[WEST].SetPlayerData(GlobalManager.GameManager.West);
                    Players[NORTH].SetPlayerData(GlobalManager.GameManager.North);
                    Players[EAST].SetPlayerData(GlobalManager.GameManager.East);
                    break;
                case RamiGameVariant.TwoPlayer:

                    Players[SOUTH].SetPlayerData(GlobalManager.GameManager.South);
                    Players[WEST].SetPlayerData(null);
                    Players[NORTH].SetPlayerData(GlobalManager.GameManager.North);
                    Players[EAST].SetPlayerData(null);
                    break;
                case RamiGameVariant.ThreePlayer:

                    Players[SOUTH].SetPlayerData(GlobalManager.GameManager.South);
                    Players[WEST].SetPlayerData(null);
                    Players[NORTH].SetPlayerData(GlobalManager.GameManager.North);
                    Players[EAST].SetPlayerData(GlobalManager.GameManager.East);
                    break;
            }
        }
    }
}
