/*
 * Base menu for picking a game variant and a bet before play. Bet chips are built from the
 * comma-separated CREDIT_PAY_FOR_JOIN list plus a separate training bet, and the default chip
 * comes from BET_DEFAULT. Show subscribes events, activates both select boxes and slides each from
 * its hidden to its shown position over 0.5 seconds. Hide unsubscribes and deactivates them. Play
 * handling is empty here for subclasses to override, while Lobby opens the lobby popup unless a
 * match search is running.
 */
using Com.Obdalio.Data;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Component.SelectBox;
using UnityEngine;

namespace Com.Obdalio.View.Intro.GameMenu
{
    public class BaseGameMenu : BaseView
    {
        [SerializeField] protected EnhancedSelectBox VariantSelect;
        [SerializeField] protected GameMenuSelect BetSelect;
        [SerializeField] private RectTransform _showSelectBoxPosition;
        [SerializeField] private RectTransform _hideSelectBoxPosition;
        [SerializeField] private RectTransform _showGameMenuPosition;
        [SerializeField] private RectTransform _hideGameMenuPosition;

        protected override void OnInit()
        {
            base.OnInit();

            // The callbacks are assigned through virtual methods, so subclass overrides of the
            // play and lobby handlers are the ones BetSelect invokes.
            BetSelect.ClickLobbyHandler = OnClickLobbyHandler;
            BetSelect.ClickPlayHandler = OnClickPlayHandler;
        }

        protected virtual void OnClickPlayHandler(BetData data)
        {
        }

        protected virtual void OnClickLobbyHandler(BetData data)
        {
            // While matchmaking is in progress, the lobby click is ignored.
            if (!GlobalManager.ArenaManager.IsFindingMatch)
            {
                GlobalManager.popupManager.ShowPopup(PopupName.LobbyPopup, null);
            }
        }

        protected override void OnUpdateParameter()
        {
            base.OnUpdateParameter();

            // The training bet is passed separately from the paid list; for example,
            // "100,500,1000" gives three paid chips alongside the training one.
            var betArr = GlobalManager.parameterManager.GetArrayValue<int>("CREDIT_PAY_FOR_JOIN", ',');
            var betTraining = GlobalManager.parameterManager.GetValue<int>("TRAINING_CREDIT_PAY_FOR_JOIN");
            BetSelect.UpdateChip(betTraining, betArr);
        }

        protected void SetDefault()
        {
            var defaultBet = GlobalManager.parameterManager.GetValue<int>("BET_DEFAULT");
            BetSelect.SetCenterByChip(defaultBet);
        }

        protected BetData[] LoadBet()
        {
            var betArr = GlobalManager.parameterManager.GetArrayValue<int>("CREDIT_PAY_FOR_JOIN", ',');
            // One extra slot holds the training bet at index 0, so paid bets shift up by one. For
            // example, the list 100,500 becomes [training at 0, 100 at 1, 500 at 2], with the
            // third argument true only on the first entry.
            var data = new BetData[betArr.Length + 1];
            var betTraining = GlobalManager.parameterManager.GetValue<int>("TRAINING_CREDIT_PAY_FOR_JOIN");
            data[0] = new BetData(0, betTraining, true);
            for (int i = 0; i < betArr.Length; i++)
            {
                data[i + 1] = new BetData(i + 1, betArr[i], false);
            }

            return data;
        }

        public virtual void Show()
        {
            AddEvent();

            BetSelect.gameObject.SetActive(true);
            VariantSelect.gameObject.SetActive(true);

            ShowBetBox();
            ShowVariantBox();
        }

        public virtual void Hide()
        {
            RemoveEvent();

            VariantSelect.gameObject.SetActive(false);
            BetSelect.gameObject.SetActive(false);
        }

        private void ShowBetBox()
        {
            // Snapping to the hidden position first makes each Show play the same slide, even when
            // the box was already at its shown position.
            BetSelect.transform.localPosition = _hideGameMenuPosition.localPosition;
            BetSelect.transform
                .Move(_showGameMenuPosition.localPosition, 0.5f, true, null)
                .Start();
        }

        private void ShowVariantBox()
        {
            VariantSelect.transform.localPosition = _hideSelectBoxPosition.localPosition;

            VariantSelect.transform
                .Move(_showSelectBoxPosition.localPosition, 0.5f, true, null)
                .Start();
        }
    }
}
