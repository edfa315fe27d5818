/*
 * Lists Rami tables in the lobby and filters them with three select boxes: public or private,
 * player variant, and bet. A change in any box stores the chosen value and pulls the tables again.
 * CheckFilter then keeps only tables that pass every active filter, and a value of -1 turns a
 * filter off. OnShow resets all three filters and rebuilds the boxes. When the Data it was shown
 * with carries a bet from GetData, OnShow also preselects that bet.
 */
using System.Collections;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.Utils;
using Com.Obdalio.View.Component.SelectBox;
namespace Com.Obdalio.View.Popup.Lobby.Rami
{
    public class RamiLobbyPopup : LobbyPopup {
        public EnhancedSelectBox TypeSelectBox;
        public EnhancedSelectBox VariantSelectBox;
        public EnhancedSelectBox BetSelectBox;
        /// <summary>
        /// These keys are shared by GetData, which writes the Hashtable, and OnShow, which reads it
        /// back.
        /// </summary>
        private static string BET = "BET";
        private static string VARIANT = "VARIANT";

        /// <summary>
        /// Holds the variant filter in the same way as _type and _bet: -1 means any variant.
        /// </summary>
        int _variant;

        public static Hashtable GetData(int bet, RamiGameVariant variant) {
            return new Hashtable { { BET, bet }, { VARIANT, variant } };
        }

        public override PopupName Name => PopupName.LobbyPopup;

        protected override void OnInit() {
            base.OnInit();
            ScrollView.Init(this);
        }

        protected override void OnAddEvent() {
            base.OnAddEvent();
            TypeSelectBox.ChangeValueHandler += OnChangeValueHandler;
            VariantSelectBox.ChangeValueHandler += OnChangeValueHandler;
            BetSelectBox.ChangeValueHandler += OnChangeValueHandler;
        }

        protected override void OnRemoveEvent() {
            base.OnRemoveEvent();
            TypeSelectBox.ChangeValueHandler -= OnChangeValueHandler;
            VariantSelectBox.ChangeValueHandler -= OnChangeValueHandler;
            BetSelectBox.ChangeValueHandler -= OnChangeValueHandler;
        }

        /// <summary>
        /// The sender is matched to a box by reference. e.Value is unboxed as int, so each box must
        /// be built with int values, which the Initialize methods supply.
        /// </summary>
        private void OnChangeValueHandler(object sender, EnhancedSelectBox.ChangeValueEventArgs e) {
            EnhancedSelectBox enhancedSelect = sender as EnhancedSelectBox;
            if (enhancedSelect == TypeSelectBox) {
                _type = (int) e.Value;
            } else if (enhancedSelect == VariantSelectBox) {
                _variant = (int) e.Value;
            } else if (enhancedSelect == BetSelectBox) {
                _bet = (int) e.Value;
            }
            PullAllTables();
        }

        /// <summary>
        /// All three filters start at -1 here. SetIndex(0) picks the leading entry whose value is
        /// also -1, so the boxes and fields agree before any bet preselection.
        /// </summary>
        protected override void OnShow() {
            base.OnShow();
            _type = -1;
            _variant = -1;
            _bet = -1;
            // A non-null Data must contain BET as a boxed int, or the cast inside the if fails.
            Hashtable data = Data as Hashtable;
            InitializeTypeSelect();
            InitializeVariantSelect();
            InitializeBetSelect();
            TypeSelectBox.SetIndex(0);
            VariantSelectBox.SetIndex(0);
            BetSelectBox.SetIndex(0);
            // This is the same list InitializeBetSelect used, so positions here line up with the
            // box entries after the leading "all" entry.
            int[] bets = GetBets();
            if (data != null) {
                int bet = (int)data[BET];
                for (int i = 0; i < bets.Length; i++)
                {
                    if (bet == bets[i])
                    {
                        // The offset of one skips the "all" entry. For example, with bets {100,
                        // 500, 1000} and a requested bet of 500, the loop stops at i = 1, selects
                        // index 2, and sets _bet to 500. A bet not in the list leaves the filter
                        // at -1.
                        BetSelectBox.SetIndex(i + 1);
                        _bet = bet;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// The filters are combined with AND, and each one is skipped when its value is -1. For the
        /// type filter, 0 means a table without a password and 1 means a table with one. For
        /// example, if _type is 1 and a table has no password, 0 is not 1 and the table is
        /// rejected.
        /// </summary>
        protected override bool CheckFilter(Table item)
        {
            bool result = true;
            if (result && _type != -1)
            {
                if (_type != (item.HasPassword ? 1 : 0))
                {
                    result = false;
                }
            }
            if (result && _bet != -1 && _bet != item.Bet)
            {
                result = false;
            }
            // The variant is compared as a raw int, so it must match the values offered in
            // InitializeVariantSelect.
            if (result && _variant != -1 && _variant != item.Variant)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The bet box is disposed here and set up again by InitializeBetSelect on the next OnShow.
        /// </summary>
        protected override void OnHideComplete() {
            base.OnHideComplete();
            BetSelectBox.Dispose();
        }

        /// <summary>
        /// When parameters change, the list is pulled again under the current filters without
        /// resetting them.
        /// </summary>
        protected override void OnUpdateParameter() {
            base.OnUpdateParameter();
            PullAllTables();
        }

        private void InitializeTypeSelect()
        {
            // Values line up with labels by position: -1 means all, 0 means public and 1 means
            // private, matching what CheckFilter expects.
            object[] values = new object[] { -1, 0, 1 };
            string[] labels = new string[] { GlobalManager.languageManager.Get("LOBBY_POPUP_DEFAULT_SCROLL_LABEL"), GlobalManager.languageManager.Get("PUBLIC"), GlobalManager.languageManager.Get("PRIVATE") };
            TypeSelectBox.Init(values, labels);
            TypeSelectBox.SetIndex(0);
        }

        private void InitializeVariantSelect() {
            // -1 means no filter, 0 is the "any player" variant, and 2 to 4 are player counts
            // compared directly with Table.Variant.
            object[] values = new object[] { -1, 0, 2, 3, 4 };
            string[] labels = new string[] { GlobalManager.languageManager.Get("LOBBY_POPUP_DEFAULT_SCROLL_LABEL"), GlobalManager.languageManager.Get("ANY_PLAYER"), "2 " + GlobalManager.languageManager.Get("PLAYERS"), "3 " + GlobalManager.languageManager.Get("PLAYERS"), "4 " + GlobalManager.languageManager.Get("PLAYERS") };
            VariantSelectBox.Init(values, labels);
            VariantSelectBox.SetIndex(0);
        }

        private void InitializeBetSelect() {
            int[] bets = GetBets();
            // Both arrays get one extra slot at the front for the "all" entry. For example, three
            // bets give arrays of length four.
            object[] values = new object[bets.Length + 1];
            string[] labels = new string[bets.Length + 1];
            values[0] = -1;
            labels[0] = GlobalManager.languageManager.Get("LOBBY_POPUP_DEFAULT_SCROLL_LABEL");
            for (int ii = 0; ii < bets.Length; ii++) {
                values[ii + 1] = bets[ii];
                labels[ii + 1] = bets[ii].ToString();
            }
            BetSelectBox.Init(values, labels);
            BetSelectBox.SetIndex(0);
        }


    }
}
