/*
 * Shows one Rami bet option with its point target next to the chip cost and colors both by bet
 * kind. Training bets use the training colors. Paid bets use the normal colors, and the point text
 * switches to the VIP color once the chip cost reaches the GAME_VIP_BET parameter. The point text
 * is rebuilt from a localized template on data updates and language changes.
 */
using Com.Obdalio.View.Component.BetSelect;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Intro.GameMenu.Rami
{
    public class RamiGameMenuSelectItem : GameMenuSelectItem
    {
        private const char SEPARATOR = '/';

        [SerializeField]
        private Color _vipPointColor;
        [SerializeField]
        private Color _normalPointColor;
        [SerializeField]
        private Color _normalPointBackgroundColor;
        [SerializeField]
        private Color _trainingPointColor;
        [SerializeField]
        private Color _trainingPointBackgroundColor;

        [SerializeField]
        private Color _normalCostColor;
        [SerializeField]
        private Color _normalCostBackgroundColor;
        [SerializeField]
        private Color _trainingCostColor;
        [SerializeField]
        private Color _trainingCostBackgroundColor;

        [SerializeField]
        protected Text _pointText;

        [SerializeField]
        protected Image _pointBG;

        private RamiBetData _ramiData
        {
            // Null when no data is set or when the data is not a RamiBetData.
            get { return _data as RamiBetData; }
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            if (_ramiData != null)
            {
                UpdatePoint(_ramiData.Point);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            _data = null;
        }

        public override void UpdateData(BetData data)
        {
            base.UpdateData(data);
            // The data passed in must be a RamiBetData, because its Point is read right after the
            // base update.
            UpdatePoint(_ramiData.Point);
        }

        protected override void OnSetColor(BetData data)
        {
            base.OnSetColor(data);
            int vipBet = GlobalManager.parameterManager.GetValue<int>("GAME_VIP_BET");

            if (data.IsTraining)
            {
                _pointText.color = _trainingPointColor;
                _chipText.color = _trainingCostColor;
                _chipBox.color = _trainingCostBackgroundColor;
                _pointBG.color = _trainingPointBackgroundColor;
            }
            else
            {
                // A chip cost equal to the VIP bet already counts as VIP: with GAME_VIP_BET at
                // 1000, a cost of 999 gets the normal point color and 1000 gets the VIP color.
                if (data.Chip < vipBet)
                {
                    _pointText.color = _normalPointColor;
                }
                else
                {
                    _pointText.color = _vipPointColor;
                }

                _chipText.color = _normalCostColor;
                _chipBox.color = _normalCostBackgroundColor;
                _pointBG.color = _normalPointBackgroundColor;
            }
        }

        private void UpdatePoint(int point)
        {
            // Replaces [POINT] in the localized BET_ITEM_POINT text, e.g. a point of 500 puts
            // "500" in its place.
            _pointText.text = GlobalManager.languageManager.Get("BET_ITEM_POINT").Replace("[POINT]", point.ToString());
        }
    }
}
