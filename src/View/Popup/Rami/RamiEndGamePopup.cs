/*
 * Shows the local player's end-of-game result for Rami. It finds the player's entry in the message
 * by account id and checks the winners list for that player's id. It then fills in chips won, new
 * Elo and the Elo change with an up or down arrow. The header and sound depend on the table status
 * and the outcome. The popup hides itself when the table is left.
 */
using System;
using Com.Obdalio.Language;
using Com.Obdalio.Smartfox.Game;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Sound;
using Com.Obdalio.Utils;
using Com.Obdalio.View.Component;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Rami
{
    public class RamiEndGamePopup : BaseEndGamePopup
    {
        public Text TitleLabel;
        public Text EloLabel;
        public Text ChipLabel;

        public PlayerAvatar Avatar;
        public Text Elo;
        public Text EloChange;
        public Text ChipChange;
        public Image EloChangeUp;
        public Image EloChangeDown;

        private bool isWinner;

        protected override void OnChangeLanguage() {
            base.OnChangeLanguage();
            EloLabel.text = GlobalManager.languageManager.Get("ELO");
            ChipLabel.text = GlobalManager.languageManager.Get("CHIPS");
            if (isWinner) {
                TitleLabel.text = GlobalManager.languageManager.Get("END_GAME_POPUP_HEADER_WIN");
            } else {
                TitleLabel.text = GlobalManager.languageManager.Get("END_GAME_POPUP_HEADER_LOST");
            }
        }
        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            GlobalManager.TableManager.TableLeaveHandler += OnTableEventHandler;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            GlobalManager.TableManager.TableLeaveHandler -= OnTableEventHandler;
        }
        /// <summary>
        /// Searches PlayersInfo for the profile's account id. It falls back to position 0, the
        /// first player's entry, when there is no profile or no match.
        /// </summary>
        private int SelfPosition(RamiGameEndMessage message)
        {
            var profile = GlobalManager.wsManager.Account.Profile;
            if (profile != null)
            {
                var accountId = profile.Id;
                var players = message.PlayersInfo;
                int count = players.Length;
                for (int ii = 0; ii < count; ii++)
                {
                    var player = players[ii];
                    if (player.AccountId == accountId)
                    {
                        return ii;
                    }
                }
            }
            return 0;
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Data must be a RamiGameEndMessage. Anything else gives null, and the next line
            // throws.
            var data = this.Data as RamiGameEndMessage;
            var info = data.PlayersInfo[SelfPosition(data)];

            var profile = GlobalManager.wsManager.Account.Profile;
            // The avatar comes from the logged-in profile when there is one, otherwise from the
            // matched message entry.
            if (profile != null)
                this.Avatar.UpdateData(profile.Id, profile.Avatar);
            else
                this.Avatar.UpdateData(UserInfo.Parse(info));

            bool isMyWin = false;
            foreach (var item in data.Winners)
            {
                if (item == info.PlayerId)
                {
                    isMyWin = true;
                    break;
                }
            }
            // CreditWins, NewElos and OldElos are indexed by PlayerId, not by position in
            // PlayersInfo.
            sbyte index = info.PlayerId;

            ChipChange.text = data.CreditWins[index].ToString();
            var playerName = info.Name;
            Elo.text = data.NewElos[index].ToString();
            int diffElo = data.NewElos[index] - data.OldElos[index];
            // Only gains get a "+" sign. For example, 1210 against 1200 shows "+10", a drop of 5
            // shows "-5", and 0 shows "0" with the up arrow, since that check is >= 0.
            EloChange.text = diffElo > 0 ? "+" + diffElo : diffElo.ToString();
            EloChangeUp.gameObject.SetActive(diffElo >= 0);
            EloChangeDown.gameObject.SetActive(diffElo < 0);

            // When Status is Undefined, the WIN_BOT_GAME header is shown and no sound plays.
            // Otherwise the header carries the name cut to 16 characters.
            if (GlobalManager.TableManager.Status != TableStatus.Undefined)
            {
                if (isMyWin)
                {
                    TitleLabel.text = GlobalManager.languageManager.Get("END_GAME_POPUP_HEADER_WIN").Replace("[USER_NAME]", Utils.StringUtils.CutDownTextByLength(playerName, 16));
                    SoundManager.Instance.Play(SoundID.TableWin);
                }
                else
                {
                    TitleLabel.text = GlobalManager.languageManager.Get("END_GAME_POPUP_HEADER_LOST").Replace("[USER_NAME]", Utils.StringUtils.CutDownTextByLength(playerName, 16));
                    SoundManager.Instance.Play(SoundID.TableLose);
                }
            }
            else
            {
                TitleLabel.text = GlobalManager.languageManager.Get("END_GAME_POPUP_HEADER_WIN_BOT_GAME");
            }

            #region firebase
            // Reports this player's chip result for the same index used above.
            Helper.AnalyticsHelper.Instance.TrackGameEnd(data.CreditWins[index]);

            #endregion

        }




        /// <summary>
        /// This handler is attached only between OnAddEvent and OnRemoveEvent, so leaving the table
        /// hides the popup only while its events are registered.
        /// </summary>
        private void OnTableEventHandler(object sender, EventArgs e)
        {
            PopupManager.Instance.HidePopup(this);
        }

        /// <summary>
        /// Clears both Elo texts and hides both arrows.
        /// </summary>
        private void ResetText()
        {
            for (int ii = 0; ii < 4; ii++)
            {
                EloChangeDown.gameObject.SetActive(false);
                EloChangeUp.gameObject.SetActive(false);
                EloChange.text = string.Empty;
                Elo.text = string.Empty;
            }
        }
    }
}
