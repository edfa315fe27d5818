/*
 * Shows one Rami table row in the lobby. It hides the seats and "VS" separators beyond the table's
 * player count, writes the variant and bet labels, and initializes each visible seat. Variants 2
 * and 3 show that many seats. Any other value, including 0 for "any player", shows four.
 */
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Lobby.Rami
{
    public class RamiTableItem : TableItem {
        public GameObject[] VSText;
        public Text Variant;
        public Text Bet;

        public override void UpdateData(Table data) {
            base.UpdateData(data);
            int variant = data.Variant;
            switch (variant) {
                case 2:
                    SetPlayerActive(2, false);
                    SetVSTextActive(1, false);
                    break;
                case 3:
                    SetPlayerActive(3, false);
                    SetVSTextActive(2, false);
                    break;
                default:
                    SetPlayerActive(4, false);
                    SetVSTextActive(3, false);
                    // The count is forced to 4 so the loop below fills four seats. The label still
                    // reads ANY_PLAYER when the stored variant is 0.
                    variant = 4;
                    break;
            }
            Variant.text = data.Variant == 0 ? GlobalManager.languageManager.Get("ANY_PLAYER") : variant + " " + GlobalManager.languageManager.Get("PLAYERS");
            Bet.text = Table.Bet.ToString();
            // Players needs at least as many entries as the variant count, or this indexing
            // throws.
            for (sbyte ii = 0; ii < variant; ii++) {
                Players[ii].Init(Table, ii);
            }
        }

        /// <summary>
        /// First every seat is turned on, then seats from index onward are set to isActive. For
        /// example, index 2 with four seats shows seats 0 and 1 and hides seats 2 and 3. An index
        /// past Players.Length changes nothing.
        /// </summary>
        private void SetPlayerActive(int index, bool isActive) {
            if (index > Players.Length) {
                return;
            }
            for (int ii = 0; ii < Players.Length; ii++) {
                Players[ii].gameObject.SetActive(true);
            }
            for (int ii = index; ii < Players.Length; ii++) {
                Players[ii].gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// Works like SetPlayerActive. There is one separator fewer than there are seats, so two
        /// players keep only separator 0 visible.
        /// </summary>
        private void SetVSTextActive(int index, bool isActive) {
            if (index > VSText.Length) {
                return;
            }
            for (int ii = 0; ii < VSText.Length; ii++) {
                VSText[ii].gameObject.SetActive(true);
            }
            for (int ii = index; ii < VSText.Length; ii++) {
                VSText[ii].gameObject.SetActive(isActive);
            }
        }
    }
}
