/*
 * Wires the in-game top-right buttons: exit ends the game, options opens the option popup, and
 * chat toggles the in-game chat panel. The chat button is disabled in offline games. If a chat
 * instance exists at Start, its state-change callback is pointed at SetIconChat so the icon sprite
 * follows whether the chat is shown. Button subscriptions are added at the end of Start and
 * removed through OnRemoveEvent.
 */
using System;
using Com.Obdalio.Data;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.InGame.Chat;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.InGame
{
    public class TopRight : BaseView
    {
        [SerializeField] private EnhancedButton _exitButton;
        [SerializeField] private EnhancedButton _chatButton;
        [SerializeField] private Image _chatIconImage;
        [SerializeField] private Sprite _openSprite;
        [SerializeField] private Sprite _closeSprite;
        [SerializeField] private EnhancedButton _optionButton;

        private void Start()
        {
            if (GlobalManager.GameManager.IsOffline)
            {
                _chatButton.IsEnable = false;
            }

            
            // The handler is assigned, not added, so it replaces any earlier delegate; calling
            // SetIconChat right away syncs the sprite with the chat's state at startup.
            if(InGameChat.Instance != null){
                InGameChat.Instance.ChangeStateChatHandler = SetIconChat;
                SetIconChat();
            }
            AddEvent();
        }

        /// <summary>
        /// Subscribes the same three handlers that OnRemoveEvent unsubscribes, keeping the two in
        /// step.
        /// </summary>
        protected override void OnAddEvent()
        {
            base.OnAddEvent();

            _exitButton.ClickHandler += OnClickExitButtonHandler;
            _optionButton.ClickHandler += OnClickOptionButtonHandler;
            _chatButton.ClickHandler += OnClickChatButtonHandler;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();

            _exitButton.ClickHandler -= OnClickExitButtonHandler;
            _optionButton.ClickHandler -= OnClickOptionButtonHandler;
            _chatButton.ClickHandler -= OnClickChatButtonHandler;
        }

        private void OnClickExitButtonHandler(object sender, EventArgs e)
        {
            GlobalManager.InGame.ExitGame();
        }

        /// <summary>
        /// Reads InGameChat.Instance without a null check, so it relies on being reached only from
        /// Start after that check or through the chat's own callback.
        /// </summary>
        private void SetIconChat()
        {
            _chatIconImage.sprite = InGameChat.Instance.Showed ? _openSprite : _closeSprite;
        }

        protected virtual void OnClickChatButtonHandler(object sender, EventArgs e)
        {
            // Toggles from the current Showed state; the chat may be absent from the scene.
            if (InGameChat.Instance == null)
            {
                return;
            }
            // The panel is hidden when Showed is true and shown otherwise, so each click flips the
            // current state.
            if (InGameChat.Instance.Showed)
            {
                InGameChat.Instance.Hide(false);
            }
            else
            {
                InGameChat.Instance.Show(null);
            }
        }

        private void OnClickOptionButtonHandler(object sender, EventArgs e)
        {
            GlobalManager.popupManager.ShowPopup(PopupName.OptionPopup, null);
        }
    }
}
