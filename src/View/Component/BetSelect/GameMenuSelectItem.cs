/*
 * Renders one bet option in a scrolling selector, showing its chip amount, chip icon, colours and
 * labels according to whether the entry is a training table or reaches the VIP bet threshold. The
 * owning scroll delegate sets Index and then calls UpdateData, which attaches events and fills
 * every visual from the BetData. After that, chip changes on the bound data update the text
 * through the subscription made in OnAddEvent. Button taps go outward through the three public
 * delegates: the select button reports Index, and the play and lobby buttons report the bound
 * data.
 */
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.View.Component.Control.Scroll;
using Com.Obdalio.View.Intro;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Component.BetSelect
{
    public class GameMenuSelectItem : BaseView, IEnhancedScrollItem
    {
        [SerializeField]
        protected LayoutElement _layout;
        [SerializeField]
        protected EnhancedButton _selectButton;
        [SerializeField]
        protected EnhancedButton _lobbyButton;
        [SerializeField]
        protected LabelButton _playNowButton;
        [SerializeField]
        protected Text _chipText;
        [SerializeField]
        protected Image _chipBox;
        [SerializeField]
        protected Image _icon;
        [SerializeField]
        protected Sprite[] _chipIcons;
        [SerializeField]
        protected Image _boxBG;
        [SerializeField]
        protected Color _traningColor;
        [SerializeField]
        protected Color _vipColor;
        [SerializeField]
        protected Color _normalColor;
        [SerializeField]
        protected ColorGroup _colorGroup;
        [SerializeField]
        protected Text _trainingText;
        /// <summary>
        /// These are assigned by the owner and each is null-checked before it is invoked, so
        /// leaving one unset makes that button do nothing.
        /// </summary>
        public Action<int> SelectHandler;
        public Action<BetData> ClickPlayHandler;
        public Action<BetData> ClickLobbyHandler;
        /// <summary>
        /// The bound entry stays null until the first UpdateData, which is why the language and
        /// event code checks it first.
        /// </summary>
        protected BetData _data;

        public int Index
        {
            get;
            set;
        }

        /// <summary>
        /// With no bound data the play button falls back to the regular play label, and training
        /// entries reuse the training label on that button.
        /// </summary>
        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            if(_trainingText != null)
            {
                _trainingText.text = GlobalManager.languageManager.Get("TRAINING_LABEL");
            }

            if(_data != null)
            {
                if(!_data.IsTraining)
                {
                    _playNowButton.Labels[0].text = GlobalManager.languageManager.Get("INTRO_PLAY_NOW");
                }
                else
                {
                    _playNowButton.Labels[0].text = GlobalManager.languageManager.Get("TRAINING_LABEL");
                }
            }
            else
            {
                _playNowButton.Labels[0].text = GlobalManager.languageManager.Get("INTRO_PLAY_NOW");
            }
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            _selectButton.ClickHandler += OnClickSelectButtonHandler;
            _lobbyButton.ClickHandler += OnClickLobbyButtonHandler;
            _playNowButton.Button.ClickHandler += OnClickPlayNowButtonHandler;
            // Chip updates are subscribed only when data is already bound, so UpdateData must
            // assign _data before it calls AddEvent.
            if (_data != null)
            {
                _data.ChangeChipHandler += OnChangeChipHandler;
            }
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            _selectButton.ClickHandler -= OnClickSelectButtonHandler;
            _lobbyButton.ClickHandler -= OnClickLobbyButtonHandler;
            _playNowButton.Button.ClickHandler -= OnClickPlayNowButtonHandler;
            if (_data != null)
            {
                _data.ChangeChipHandler -= OnChangeChipHandler;
            }
        }

        private void OnChangeChipHandler(int chip)
        {
            UpdateChip(chip);
        }

        private void OnClickPlayNowButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
        {
            if (_data != null
                && ClickPlayHandler != null)
            {
                ClickPlayHandler(_data);
            }
        }

        private void OnClickLobbyButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
        {
            if (_data != null
                && ClickLobbyHandler != null)
            {
                ClickLobbyHandler(_data);
            }
        }


        public virtual Vector2 GetSize()
        {
            return new Vector2(_layout.preferredWidth, _layout.preferredHeight);
        }

        /// <summary>
        /// Listeners are removed first, then the object's destruction is scheduled and the data and
        /// handler references are dropped, so the item no longer calls back into its owner.
        /// </summary>
        public virtual void Dispose()
        {
            RemoveEvent();
            Destroy(gameObject);
            _data = null;
            SelectHandler = null;
            ClickPlayHandler = null;
            ClickLobbyHandler = null;
        }

        /// <summary>
        /// This only detaches listeners and keeps the data and handlers, so the same item can be
        /// bound again through UpdateData.
        /// </summary>
        public virtual void OnDeactive()
        {
            RemoveEvent();
        }

        public virtual void UpdateData(BetData data)
        {
            _data = data;
            AddEvent();
            // Chip text, colours and the play label are rebuilt on every bind, because a reused
            // item may still show the previous entry.
            UpdateChip(_data.Chip);
            SetColor(_data);
            if (!data.IsTraining)
            {
                _playNowButton.Labels[0].text = GlobalManager.languageManager.Get("INTRO_PLAY_NOW");
            }
            else
            {
                _playNowButton.Labels[0].text = GlobalManager.languageManager.Get("TRAINING_LABEL");
            }

            if(_trainingText != null)
            {
                // The training caption is hidden on every bind, including for training entries.
                _trainingText.gameObject.SetActive(false);
            }

            _lobbyButton.gameObject.SetActive(!_data.IsTraining);
            // The icon is chosen by the entry's position, not by its chip amount.
            SetIconChip(_data.Index);
        }

        /// <summary>
        /// OnSetColor runs between ResetColor and GenerateColor on the colour group, so overrides
        /// only set individual colours and leave the group calls to this method.
        /// </summary>
        private void SetColor(BetData data)
        {
            _colorGroup.ResetColor();
            OnSetColor(data);
            _colorGroup.GenerateColor();
        }

        /// <summary>
        /// The training check wins over the VIP check, so a training entry gets the training colour
        /// even when its chip reaches GAME_VIP_BET. The threshold is inclusive: with a VIP bet of
        /// 1000, a chip of 1000 gets the VIP colour and 999 gets the normal one.
        /// </summary>
        protected virtual void OnSetColor(BetData data)
        {
            int vipBet = GlobalManager.parameterManager.GetValue<int>("GAME_VIP_BET");

            if(data.IsTraining)
            {
                _boxBG.color = _traningColor;
                _chipText.color = _normalColor;
                if(_trainingText != null)
                {
                    _trainingText.color = _normalColor;
                }
            }
            else if(data.Chip >= vipBet)
            {
                _boxBG.color = _vipColor;
                _chipText.color = Color.white;
            }
            else
            {
                _boxBG.color = _normalColor;
                _chipText.color = Color.white;
            }
        }

        /// <summary>
        /// Indexes past the end of the sprite array are clamped to the last sprite, so with four
        /// icons an index of 6 shows icon 3.
        /// </summary>
        private void SetIconChip(int index)
        {
            if (index >= _chipIcons.Length)
            {
                index = _chipIcons.Length - 1;
            }

            _icon.sprite = _chipIcons[index];
        }

        private void UpdateChip(int chip)
        {
            _chipText.text = chip.ToString();
        }

        /// <summary>
        /// This reports Index, the position set by the scroll delegate, rather than the data.
        /// </summary>
        private void OnClickSelectButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
        {
            if (SelectHandler != null)
            {
                SelectHandler(Index);
            }
        }
    }
}
