/*
 * Drives the action bar for the south seat's turn in a Rami game: draw, take and discard buttons
 * plus a sort button with suit and number icons. Start sets button visibility from the actions the
 * game manager currently allows, shows the icon for the card manager's sort type, subscribes, and
 * leaves sorting disabled. When the active-player control event fires while the active player is
 * south, UpdateButtons re-reads the allowed actions and enables sorting; game start, round end and
 * game end disable it again. Each action click checks HasAction before forwarding to the game
 * manager, so a click on an action that is no longer allowed sends nothing.
 */
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.View.InGame.Rami.Card;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.InGame.Rami
{
    public class PlayerActionControl : BaseView
    {
        public Com.Obdalio.View.Component.Control.EnhancedButton SortButton;
        [SerializeField]
        Com.Obdalio.View.Component.Control.EnhancedButton _drawCardButton;
        [SerializeField]
        Com.Obdalio.View.Component.Control.EnhancedButton _takeCardButton;
        [SerializeField]
        Com.Obdalio.View.Component.Control.EnhancedButton _discardCardButton;
        /// <summary>
        /// SetIcon shows one of these two icons at a time to mark the current sort type.
        /// </summary>
        public GameObject NumberIcon;
        public GameObject SuitIcon;



        protected void Start()
        {
            // UpdateButtons sets SortButton.IsEnable to true, so the disable at the end of Start
            // has to come after it for sorting to start off.
            UpdateButtons();
            SetIcon(RamiCardManager.Instance.TypeSort);
            AddEvent();
            SortButton.IsEnable = false;
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            SortButton.ClickHandler += OnSortButtonClickHandler;
            GlobalManager.GameManager.PlayerActiveControlHandler += OnPlayerActiveControlHandler;
            GlobalManager.GameManager.GameStartHandler += OnDisableSortButtonHandler;
            GlobalManager.GameManager.RoundEndHandler += OnDisableSortButtonHandler;
            GlobalManager.GameManager.GameEndHandler += OnDisableSortButtonHandler;
            // Sort-type changes reported by the card manager also update the icon, not only clicks
            // on the sort button.
            RamiCardManager.Instance.ChangeSortHandler += Instance_ChangeSortHandler;
            _drawCardButton.ClickHandler += _drawCardButton_ClickHandler;
            _discardCardButton.ClickHandler += _discardCardButton_ClickHandler;
            _takeCardButton.ClickHandler += _takeCardButton_ClickHandler;
        }

        protected override void OnRemoveEvent()
        {
            // Removes exactly the handlers added in OnAddEvent.
            base.OnRemoveEvent();
            SortButton.ClickHandler -= OnSortButtonClickHandler;
            GlobalManager.GameManager.PlayerActiveControlHandler -= OnPlayerActiveControlHandler;
            GlobalManager.GameManager.GameStartHandler -= OnDisableSortButtonHandler;
            GlobalManager.GameManager.RoundEndHandler -= OnDisableSortButtonHandler;
            GlobalManager.GameManager.GameEndHandler -= OnDisableSortButtonHandler;
            RamiCardManager.Instance.ChangeSortHandler -= Instance_ChangeSortHandler;
            _drawCardButton.ClickHandler -= _drawCardButton_ClickHandler;
            _discardCardButton.ClickHandler -= _discardCardButton_ClickHandler;
            _takeCardButton.ClickHandler -= _takeCardButton_ClickHandler;
        }

        void Instance_ChangeSortHandler(sbyte type)
        {
            SetIcon(type);
        }



        private void _takeCardButton_ClickHandler(object sender, Component.Control.EnhancedButton.PointerEventDataEventArgs e)
        {
            if (GlobalManager.GameManager.HasAction(PlayerAction.Take))
            {
                GlobalManager.GameManager.TakeCard();
            }
        }







        private void _discardCardButton_ClickHandler(object sender, Component.Control.EnhancedButton.PointerEventDataEventArgs e)
        {
            // Discard needs exactly one selected card; with none or several selected the click
            // does nothing, otherwise that card's CardName is sent.
            if (GlobalManager.GameManager.HasAction(PlayerAction.Discard) &&
                RamiCardManager.Instance.SelectedCards.Count == 1)
            {
                GlobalManager.GameManager.Discard(RamiCardManager.Instance.SelectedCards[0].CardName);
            }
        }

        private void _drawCardButton_ClickHandler(object sender, Component.Control.EnhancedButton.PointerEventDataEventArgs e)
        {
            if (GlobalManager.GameManager.HasAction(PlayerAction.Draw))
            {
                GlobalManager.GameManager.Draw();
            }
        }

        /// <summary>
        /// Enables sorting and shows each action button only when that action is currently allowed;
        /// a button that is not allowed has its whole game object deactivated.
        /// </summary>
        void UpdateButtons()
        {
            SortButton.IsEnable = true;
            _discardCardButton.gameObject.SetActive(GlobalManager.GameManager.HasAction(PlayerAction.Discard));
            _drawCardButton.gameObject.SetActive(GlobalManager.GameManager.HasAction(PlayerAction.Draw));
            _takeCardButton.gameObject.SetActive(GlobalManager.GameManager.HasAction(PlayerAction.Take));
        }

        private void OnPlayerActiveControlHandler(object sender, Smartfox.Game.Common.PlayerActiveEventArgs e)
        {
            // Events for turns of other seats leave the buttons as they were.
            if (GlobalManager.GameManager.IsActivePlayerSouth)
            {
                UpdateButtons();
            }
        }

        private void OnSortButtonClickHandler(object sender, Component.Control.EnhancedButton.PointerEventDataEventArgs e)
        {
            // Sorts the hand, then reads TypeSort back so the icon matches the sort type the card
            // manager applied.
            RamiCardManager.Instance.SortCards();
            SetIcon(RamiCardManager.Instance.TypeSort);
        }

        private void OnDisableSortButtonHandler(object sender, System.EventArgs e)
        {
            SortButton.IsEnable = false;
        }

        /// <summary>
        /// A value of -1 shows the suit icon and 1 shows the number icon; any other value leaves
        /// both icons unchanged.
        /// </summary>
        public void SetIcon(sbyte typeSort)
        {
            if (typeSort == -1)
            {
                SuitIcon.SetActive(true);
                NumberIcon.SetActive(false);
            }
            else if (typeSort == 1)
            {
                SuitIcon.SetActive(false);
                NumberIcon.SetActive(true);
            }
        }

        /// <summary>
        /// Only the sort button is affected; the action buttons keep their current visibility.
        /// </summary>
        public void SetActive(bool isActive)
        {
            SortButton.IsEnable = isActive;
        }

    }
}
