/*
 * Lets the player choose a Rami variant, public or private, a bet and an optional password. The
 * Play button then either creates a table or, when the popup was opened with DataInvitation, sends
 * a game invitation to one account. The type and variant options are built in OnChangeLanguage.
 * OnShow resets the selections and reloads the bet lists. For a created table, the popup closes
 * when the table-join event arrives; for an invitation, it closes as soon as the invitation is
 * sent.
 */
using System;
using System.Collections;
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.Language;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.Component.SelectBox;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Rami
{
    public class RamiCreateTablePopup : BasePopup {
        public override PopupName Name => PopupName.CreateTablePopup;
        /// <summary>
        /// These keys are written by DataInvitation and read back in OnShow.
        /// </summary>
        public const string IS_INVITATION = "isInvitation";
        public const string ACCOUNT_ID = "accountId";
        public const string IS_SAME_TEAM = "isSameTeam";

        public Text Title;

        public LabelButton PlayButton;
        public EnhancedSelectBox VariantSelect;
        public EnhancedSelectBox TypeSelect;
        public BetSelectBox BetSelect;
        public EnhancedInput PasswordInput;
        public Image PasswordSprite;
        public GameObject PassError;

        /// <summary>
        /// Both lists are reloaded from parameters on every show and passed unchanged to
        /// BetSelect.Init.
        /// </summary>
        string[] _betValues;
        string[] _points;
        /// <summary>
        /// Set only by BetSelect's index-change event, parsed from the bet string. int.Parse throws
        /// on a non-numeric value.
        /// </summary>
        int _bet;
        /// <summary>
        /// Updated only when VariantSelect raises a change.
        /// </summary>
        RamiGameVariant _variant;
        bool _isInvitation;
        private int _accountId;
        private bool _isSameTeam;
        
        
        public static Hashtable DataInvitation(int accountID, bool isSameTeam) {
            Hashtable data = new Hashtable();
            data.Add(IS_INVITATION, true);
            data.Add(ACCOUNT_ID, accountID);
            data.Add(IS_SAME_TEAM, isSameTeam);
            return data;
        }

        protected override void OnInit() {
            base.OnInit();
            PlayButton.ClickHandler += OnClickPlayButtonHandler;
            VariantSelect.ChangeValueHandler += OnChangeValueHandler;
            TypeSelect.ChangeValueHandler += OnChangeValueHandler;
            BetSelect.IndexChangeHandler += OnBetValueChangeHandler;
            GlobalManager.TableManager.TableJoinHandler += OnTableJoinHandler;
        }

        protected override void OnChangeLanguage() {
            base.OnChangeLanguage();
            Title.text = GlobalManager.languageManager.Get("CREATE_TABLE_POPUP_TITLE");
            PlayButton.Labels[0].text = GlobalManager.languageManager.Get("PLAY");
            // Type values are sbyte so that the (sbyte) cast in OnChangeValueHandler matches.
            // Variant values are the enum itself, which the handler casts back.
            object[] typeValues = new object[] { (sbyte)0, (sbyte)1 };
            string[] typeLabels = new string[] { GlobalManager.languageManager.Get("PUBLIC"), GlobalManager.languageManager.Get("PRIVATE") };
            TypeSelect.Init(typeValues, typeLabels);
            object[] values = new object[] { RamiGameVariant.Any, RamiGameVariant.TwoPlayer, RamiGameVariant.ThreePlayer, RamiGameVariant.FourPlayer };
            string[] labels = new string[] { GlobalManager.languageManager.Get("ANY_PLAYER"), "2 " + GlobalManager.languageManager.Get("PLAYERS"), "3 " + GlobalManager.languageManager.Get("PLAYERS"), "4 " + GlobalManager.languageManager.Get("PLAYERS") };
            VariantSelect.Init(values, labels);
        }

        protected override void OnShow() {
            base.OnShow();

            AnalyticsHelper.Instance.TrackCreateTableScreenOpen();

            VariantSelect.SetIndex(0);
            TypeSelect.SetIndex(0);

            PlayButton.IsEnable = true;

            Hashtable data = (Hashtable)Data;
            PasswordInput.text = string.Empty;
            // A non-null Data must contain IS_INVITATION. Without invitation data, the account
            // fields are cleared so no earlier invitation carries over.
            if (data != null && (bool)data[IS_INVITATION]) {
                _isInvitation = true;
                _accountId = (int)data[ACCOUNT_ID];
                _isSameTeam = (bool)data[IS_SAME_TEAM];
            } else {
                _isInvitation = false;
                _accountId = 0;
                _isSameTeam = false;
            }

            // In invitation mode the password field is enabled and the type is set to private,
            // which is index 1.
            DisablePassword(!_isInvitation);
            TypeSelect.SetIndex(_isInvitation ? 1 : 0);
            PassError.SetActive(false);
            _betValues = GlobalManager.parameterManager.GetArrayValue("CREDIT_PAY_FOR_JOIN");
            _points = GlobalManager.parameterManager.GetArrayValue("GAME_MAX_POINTS");
            BetSelect.Init(_betValues, _points);
            SetButtonState(true);
        }

        protected override void OnHideComplete() {
            base.OnHideComplete();
            BetSelect.Dispose();
        }

        private void OnTableJoinHandler(object sender, EventArgs e) {
            GlobalManager.popupManager.HidePopup(this);
        }

        private void OnChangeValueHandler(object sender, EnhancedSelectBox.ChangeValueEventArgs e) {
            EnhancedSelectBox enhancedSelect = sender as EnhancedSelectBox;
            if (enhancedSelect == TypeSelect) {
                DisablePassword((sbyte)e.Value == 0);
            } else if (enhancedSelect == VariantSelect) {
                _variant = (RamiGameVariant)e.Value;
            }
        }

        private void OnBetValueChangeHandler(object sender, BetSelectBox.IndexChangeEventArgs e) {
            _bet = int.Parse(e.Bet);
        }

        /// <summary>
        /// The chip balance is checked first, so a bet above it opens NoMoneyPopup and nothing is
        /// sent. Whenever the password input is enabled, a password that is empty after Trim shows
        /// PassError and returns with the button still enabled.
        /// </summary>
        private void OnClickPlayButtonHandler(object sender, EventArgs e) {
            // check money
            if (GlobalManager.wsManager.Credit.Chip < _bet) {
                GlobalManager.popupManager.ShowPopup(PopupName.NoMoneyPopup);
                return;
            }
            // check type
            string pass = PasswordInput.text.Trim();
            if (_isInvitation) {
                // check pass
                if (PasswordInput.enabled) { // set pass
                    if (!string.IsNullOrEmpty(pass)) {
                        GlobalManager.InvitationManager.SendGameInvitation(_accountId, _isSameTeam, _variant, _bet, pass);
                        // An invitation closes the popup at once; there is no loading step.
                        GlobalManager.popupManager.HidePopup(Name);
                    } else {
                        PassError.SetActive(true); return;
                    }
                } else { // not check pass
                    // The input is disabled here, and DisablePassword has cleared its text, so
                    // pass is an empty string.
                    GlobalManager.InvitationManager.SendGameInvitation(_accountId, _isSameTeam, _variant, _bet, pass);
                    GlobalManager.popupManager.HidePopup(Name);
                }
            } else {
                if(PasswordInput.enabled){ // set pass
                    if (!string.IsNullOrEmpty(pass))
                    {
                        // The Play button is locked and a loading screen shown while the server
                        // creates the table. OnTableJoinHandler then closes the popup.
                        PlayButton.IsEnable = false;
                        GlobalManager.popupManager.ShowLoading(PopupName.CreateTablePopup);
                        GlobalManager.TableManager.Create(_variant, _bet, pass);
                    }
                    else
                    {
                        PassError.SetActive(true); return;
                    }
                } else {
                    PlayButton.IsEnable = false;
                    GlobalManager.popupManager.ShowLoading(PopupName.CreateTablePopup);
                    GlobalManager.TableManager.Create(_variant, _bet, string.Empty);
                }
            }
            // This line is reached only after a send or create, never after the error returns
            // above.
            SetButtonState(false);
            AnalyticsHelper.Instance.TrackCreateTableJoin();
        }

        /// <summary>
        /// Passing true clears and disables the input and fades the sprite to half alpha. Passing
        /// false enables the input at full alpha. Either way the text and the error are cleared.
        /// </summary>
        private void DisablePassword(bool value) {
            Color passwordColor = Color.white;
            PasswordInput.text = string.Empty;
            passwordColor.a = value ? 0.5f : 1f;
            PasswordInput.enabled = !value;
            PasswordSprite.color = passwordColor;
            PassError.SetActive(false);
        }

        private void SetButtonState(bool state) {
            PlayButton.IsEnable = state;
        }
    }
}
