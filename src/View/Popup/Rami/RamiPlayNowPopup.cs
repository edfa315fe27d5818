/*
 * Lets the player pick a stake and a player-count variant, then either join a game through PlayNow
 * or create a training table with bots. Bet and point-limit choices come from parameters: the
 * training keys when Data is a Hashtable whose isTraining is true, and the normal keys otherwise.
 * The chosen bet and variant are kept in fields that the select boxes' change events update. Each
 * button click checks chips, disables every button and shows loading, and a later table join
 * disables them again and closes the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Com.Obdalio.Data;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.Component.SelectBox;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.Language;
using System.Collections;
using Com.Obdalio.Smartfox.Table;

namespace Com.Obdalio.View.Popup.Rami
{
    public class RamiPlayNowPopup : BasePopup
    {
        public override PopupName Name { get { return PopupName.PlayNowPopup; } }

        public Text Title;
        public LabelButton PlayButton, PlayWithBot, PlayWithBot2;
        public BetSelectBox BetSelect;
        public EnhancedSelectBox VariantSelect;

        /// <summary>
        /// Set only by the bet selector's change event from its bet text; stays 0 until that event
        /// fires.
        /// </summary>
        private int _bet;
        private RamiGameVariant _variant;
        private bool _isTraining;
        private string[] _bets, _points;

        #region Init Method
        /// <summary>
        /// Handlers are attached once here rather than on each show, so they stay attached while
        /// the popup is hidden; both bot buttons share one handler.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();

            BetSelect.IndexChangeHandler += OnBetIndexChangeHandler;
            VariantSelect.ChangeValueHandler += OnChangeValueHandler;
            PlayButton.ClickHandler += OnClickPlayHandler;

            PlayWithBot.ClickHandler += OnClickPlayWithBotHandler;
            PlayWithBot2.ClickHandler += OnClickPlayWithBotHandler;
            GlobalManager.TableManager.TableJoinHandler += OnTableJoinHandler;
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            Title.text = GlobalManager.languageManager.Get("PLAY_NOW_POPUP_HEADER");
            PlayButton.Labels[0].text = GlobalManager.languageManager.Get("JOIN");
            PlayWithBot.Labels[0].text = GlobalManager.languageManager.Get("LOBBY_TRAINING");
            PlayWithBot2.Labels[0].text = GlobalManager.languageManager.Get("LOBBY_TRAINING");

            // Values and names are index-paired with Any first, so the SetIndex(0) call in OnShow
            // picks any player count.
            object[] values = new object[]
            {
            RamiGameVariant.Any,
            RamiGameVariant.TwoPlayer,
            RamiGameVariant.ThreePlayer,
            RamiGameVariant.FourPlayer
            };

            string[] names = new string[]
            {
            GlobalManager.languageManager.Get("ANY_PLAYER"),
                    "2 " + GlobalManager.languageManager.Get("PLAYERS"),
            "3 " + GlobalManager.languageManager.Get("PLAYERS"),
            "4 " + GlobalManager.languageManager.Get("PLAYERS"),
            };

            VariantSelect.Init(values, names);
        }
        #endregion

        #region Show - Hide Method
        protected override void OnShow()
        {
            base.OnShow();

            SetButtonState(true);

            Hashtable selectionInfo = (Hashtable)Data;

            // With no Data the popup opens in normal mode; when Data is given it must be a
            // Hashtable holding a bool under isTraining, or these casts throw.
            _isTraining = selectionInfo != null && (bool)selectionInfo["isTraining"];

            if (_isTraining)
            {
                PlayWithBot2.gameObject.SetActive(true);
                PlayWithBot.gameObject.SetActive(false);
                PlayButton.gameObject.SetActive(false);

                // Training offers a single bet taken from one parameter, while point limits still
                // come from a comma-separated list.
                _bets = new string[] { GlobalManager.parameterManager.GetValue("TRAINING_CREDIT_PAY_FOR_JOIN") };
                _points = GlobalManager.parameterManager.GetArrayValue("TRAINING_GAME_MAX_POINTS", ',');
            }
            else
            {
                PlayWithBot2.gameObject.SetActive(false);
                PlayWithBot.gameObject.SetActive(true);
                PlayButton.gameObject.SetActive(true);

                _points = GlobalManager.parameterManager.GetArrayValue("GAME_MAX_POINTS", ',');
                _bets = GlobalManager.parameterManager.GetArrayValue("CREDIT_PAY_FOR_JOIN", ',');
            }

            // BetSelect is initialised fresh on every show and disposed in OnHideComplete.
            BetSelect.Init(_bets, _points);
            VariantSelect.SetIndex(0);
        }

        protected override void OnHideComplete()
        {
            base.OnHideComplete();
            BetSelect.Dispose();
        }
        #endregion

        #region Event Handler
        private void OnTableJoinHandler(object sender, EventArgs e)
        {
            SetButtonState(false);
            GlobalManager.popupManager.HidePopup(this);
        }

        private void OnBetIndexChangeHandler(object sender, BetSelectBox.IndexChangeEventArgs e)
        {
            // Bet text must be a plain integer for int.Parse to succeed.
            _bet = int.Parse(e.Bet);
        }

        private void OnChangeValueHandler(object sender, EnhancedSelectBox.ChangeValueEventArgs e)
        {
            _variant = (RamiGameVariant)e.Value;
        }

        private void OnClickPlayHandler(object sender, EventArgs e)
        {
            // With no profile loaded the click does nothing.
            if (GlobalManager.wsManager.Account.Profile != null)
            {
                // For example, with 400 chips and a bet of 500 the no-money popup opens and the
                // buttons stay enabled.
                if (GlobalManager.wsManager.Credit.Chip < _bet)
                {
                    GlobalManager.popupManager.ShowPopup(PopupName.NoMoneyPopup);
                    return;
                }

                SetButtonState(false);

                GlobalManager.popupManager.ShowLoading(PopupName.PlayNowPopup);
                GlobalManager.TableManager.PlayNow(_variant, _bet);
            }
        }

        private void OnClickPlayWithBotHandler(object sender, EventArgs e)
        {
            // A bot game always costs the training join fee, whatever bet is selected; only the
            // variant comes from the selector.
            int bet = GlobalManager.parameterManager.GetValue<int>("TRAINING_CREDIT_PAY_FOR_JOIN");

            if (GlobalManager.wsManager.Credit.Chip < bet)
            {
                GlobalManager.popupManager.ShowPopup(PopupName.NoMoneyPopup);
                return;
            }

            SetButtonState(false);

            GlobalManager.popupManager.ShowLoading(PopupName.PlayNowPopup);
            GlobalManager.TableManager.Create(_variant, bet, string.Empty, true);
        }

        /// <summary>
        /// Enables or disables all three buttons together, including the ones hidden in the current
        /// mode.
        /// </summary>
        private void SetButtonState(bool state)
        {
            PlayButton.IsEnable = state;
            PlayWithBot.IsEnable = state;
            PlayWithBot2.IsEnable = state;
        }
        #endregion
    }
}
