/*
 * Adds a player-count choice to the no-connection popup for Rami. On each show it fills the
 * selector with the four-, three- and two-player variants and selects the first one, four players.
 * Choosing offline mode runs the base handler and then joins offline mode with the selected
 * variant.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using Com.Obdalio.Data;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.Component.SelectBox;
using Com.Obdalio.Smartfox.Table.Rami;

namespace Com.Obdalio.View.Popup.Rami
{
    public class RamiNoConnectionPopup : NoConnectionPopup
    {
        [SerializeField]
        private EnhancedSelectBox _variant;

        protected override void OnShow()
        {
            base.OnShow();
            InitVariant();
        }

        private void InitVariant()
        {
            // Values and names are paired by index, so index 0 must stay the four-player entry
            // that SetIndex(0) selects.
            object[] values = new object[]
            {
            RamiGameVariant.FourPlayer,
            RamiGameVariant.ThreePlayer,
            RamiGameVariant.TwoPlayer
            };

            string[] names = new string[]
            {
            "4 " + GlobalManager.languageManager.Get("PLAYERS"),
            "3 " + GlobalManager.languageManager.Get("PLAYERS"),
            "2 " + GlobalManager.languageManager.Get("PLAYERS")
            };
            _variant.Init(values, names);
            _variant.SetIndex(0);
        }

        protected override void _enterOfflineMode_ClickHandler(object sender, EventArgs e)
        {
            base._enterOfflineMode_ClickHandler(sender, e);
            GlobalManager.TableManager.JoinOfflineMode((RamiGameVariant)_variant.ValueSelect);
        }
    }
}
