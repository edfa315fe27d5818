/*
 * Builds the Rami home menu, and each Show fills the bet list and the player-count selector and
 * then applies the defaults. Bet options come from server parameters: a training entry at index 0,
 * then one entry per configured chip cost, each paired by position with a point target. Play
 * either creates a training table or starts matchmaking for the chosen variant and chip cost. The
 * lobby button opens the lobby popup for the same chip cost and variant.
 */
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View.Component.BetSelect;
using Com.Obdalio.View.Intro.GameMenu.Rami;
using Com.Obdalio.View.Popup.Lobby.Rami;
using Com.Obdalio.WebService.Config;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Intro.GameMenu.Rami
{
    public class RamiGameMenu : BaseGameMenu
    {
        protected override void OnInit()
        {
            base.OnInit();
            // Hidden right after base init, so the menu appears only through Show.
            Hide();
        }

        public override void Show()
        {
            base.Show();
            InitBet();
            InitVariant();
            // SetDefault runs last, after both lists have been rebuilt.
            SetDefault();
        }

        private void InitVariant()
        {
            // Values and labels are matched by position, and index 0, Any, is selected first.
            var values = new object[] { RamiGameVariant.Any, RamiGameVariant.TwoPlayer, RamiGameVariant.ThreePlayer, RamiGameVariant.FourPlayer };
            var labels = new string[] { GlobalManager.languageManager.Get("ANY_PLAYER"),
                "2 " + GlobalManager.languageManager.Get("PLAYERS"),
                "3 " + GlobalManager.languageManager.Get("PLAYERS"),
                "4 " + GlobalManager.languageManager.Get("PLAYERS") };

            VariantSelect.Init(values, labels);
            VariantSelect.SetIndex(0);
        }

        private void InitBet()
        {
            string[] betValues = GlobalManager.parameterManager.GetArrayValue("CREDIT_PAY_FOR_JOIN", ',');
            // One extra slot holds the training bet: "100,500,1000" gives paid bets at indices 1
            // to 3 and an array of length 4. GAME_MAX_POINTS needs at least as many entries, each
            // chip string must parse as an int, and the paid bet at index i+1 takes the i-th point
            // target.
            RamiBetData[] data = new RamiBetData[betValues.Length + 1];
            int trainingChip = GlobalManager.parameterManager.GetValue<int>("TRAINING_CREDIT_PAY_FOR_JOIN");
            int trainingPoints = GlobalManager.parameterManager.GetValue<int>("TRAINING_GAME_MAX_POINTS");
            int[] gamePoints = GlobalManager.parameterManager.GetArrayValue<int>("GAME_MAX_POINTS", ',');

            data[0] = new RamiBetData(trainingChip, trainingPoints, true, 0);

            for (int i = 0; i < betValues.Length; i++)
            {
                data[i + 1] = new RamiBetData(int.Parse(betValues[i]), gamePoints[i], false, i + 1);
            }

            BetSelect.Init(data);
        }

        protected override void OnClickPlayHandler(BetData data)
        {
            // Without internet, only the no-connection popup is shown.
            if (!GlobalManager.smartfoxManager.HasInternet)
            {
                PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup, null);
                return;
            }

            RamiBetData bet = data as RamiBetData;
            // Both branches log an analytics event and then use the selected variant and the bet's
            // chip cost; training calls Create with an empty string and true, other bets call
            // PlayNow.
            if (bet.IsTraining)
            {
                AnalyticsHelper.Instance.TrackHomeScreenTraining(bet.Chip);
                GlobalManager.TableManager.Create((RamiGameVariant)VariantSelect.ValueSelect, bet.Chip, string.Empty, true);
            }
            else
            {
                AnalyticsHelper.Instance.TrackHomeScreenPlayNow(bet.Chip);
                GlobalManager.TableManager.PlayNow((RamiGameVariant)VariantSelect.ValueSelect, bet.Chip);
            }
        }

        protected override void OnClickLobbyHandler(BetData data)
        {
            RamiBetData bet = data as RamiBetData;
            // As in the base menu, the lobby popup is not opened while matchmaking is in progress.
            if (!GlobalManager.ArenaManager.IsFindingMatch)
            {
                GlobalManager.popupManager.ShowPopup(PopupName.LobbyPopup, RamiLobbyPopup.GetData(bet.Chip, (RamiGameVariant)VariantSelect.ValueSelect));
            }
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            // Labels are rebuilt in the same order as in InitVariant so they stay matched to their
            // values after a language change.
            var labels = new string[] { GlobalManager.languageManager.Get("ANY_PLAYER"),
                "2 " + GlobalManager.languageManager.Get("PLAYERS"),
                "3 " + GlobalManager.languageManager.Get("PLAYERS"),
                "4 " + GlobalManager.languageManager.Get("PLAYERS") };
            VariantSelect.UpdateLabel(labels);
        }
    }
}
