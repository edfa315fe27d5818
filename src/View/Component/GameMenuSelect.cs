/*
 * Hosts the bet selector, an EnhancedScroll that uses this class as its delegate to create, size
 * and fill GameMenuSelectItem copies of a prefab from a BetData array. Init stores the array and
 * then gives the scroll its length. UpdateChip pushes new amounts into the same BetData objects,
 * and bound items pick these up through their chip-change events. Play and lobby handlers are
 * passed to each item when it is created, and selecting an item centers it in the scroll.
 */
using Com.Obdalio.View.Component.BetSelect;
using Com.Obdalio.View.Component.Control.Scroll;
using Com.Obdalio.View.Intro;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Com.Obdalio.View.Component
{
    public class GameMenuSelect : BaseView, IEnhancedScrollDelegate
    {
        [SerializeField]
        protected EnhancedScroll _scrollRect;
        [SerializeField]
        protected GameMenuSelectItem _baseGameMenuSelectItem;
        [SerializeField]
        EventTrigger _checkRight;
        [SerializeField]
        EventTrigger _checkLeft;
        public Action<BetData> ClickPlayHandler;
        public Action<BetData> ClickLobbyHandler;
        /// <summary>
        /// The items share these objects, because SetData binds datas[indexData] directly, so
        /// changes made here reach the items on screen.
        /// </summary>
        protected BetData[] datas;
        public event System.EventHandler<CenterEventArgs> CenterHandler;

        public void MoveScrollLeft()
        {

        }

        public void MoveScrollRight()
        {

        }

        public void StopMoveScroll()
        {

        }

        protected override void OnInit()
        {
            base.OnInit();

            // The edge triggers are hidden only when both of them are assigned.
            if (_checkLeft != null
                && _checkRight != null)
            {
                _checkLeft.gameObject.SetActive(false);
                _checkRight.gameObject.SetActive(false);
            }

            _scrollRect.Init(this);
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
        }

        /// <summary>
        /// The array is stored before Init and its length is passed after it, so the scroll is set
        /// up with this delegate before it learns the item count.
        /// </summary>
        public void Init(BetData[] datas)
        {
            this.datas = datas;
            Init();
            _scrollRect.SetSizeData(this.datas.Length);
        }

        /// <summary>
        /// Slot 0 takes the training amount and bets[i] goes to slot i + 1, stopping at the shorter
        /// array. With four entries and five bets, bets 0 to 2 are applied. With fewer than two
        /// entries nothing is updated, not even the training slot.
        /// </summary>
        public void UpdateChip(int training, int[] bets)
        {
            if (datas != null
                && datas.Length > 1)
            {
                datas[0].UpdateChip(training);
                for (int i = 0; i < bets.Length && i + 1 < datas.Length; i++)
                {
                    datas[i + 1].UpdateChip(bets[i]);
                }
            }
        }

        public void SetCenterByIndex(int index)
        {
            _scrollRect.CenterItem(index, true);
        }

        public void SetCenterByChip(int chip)
        {
            _scrollRect.CenterItem(FindChip(chip), true);
        }

        /// <summary>
        /// Returns the first entry whose chip matches, or -1 when none does.
        /// </summary>
        private int FindChip(int chip)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                if (datas[i].Chip == chip)
                {
                    return i;
                }
            }

            return -1;
        }

        public void Show()
        {
            AddEvent();
        }

        public void Hide()
        {
            RemoveEvent();
        }

        #region IEnhancedScrollDelegate implementation
        /// <summary>
        /// Handlers are copied into the item when it is created, so ClickPlayHandler and
        /// ClickLobbyHandler must be assigned before the scroll builds items. Assigning them later
        /// does not reach items that already exist.
        /// </summary>
        public virtual IEnhancedScrollItem CreateObject(EnhancedScroll scroll, Type type)
        {
            GameMenuSelectItem item = Instantiate(_baseGameMenuSelectItem);
            item.SelectHandler = OnBetItemSelectHandler;
            item.ClickPlayHandler = ClickPlayHandler;
            item.ClickLobbyHandler = ClickLobbyHandler;
            return item;
        }

        /// <summary>
        /// Every index maps to the prefab's type, so the scroll works with a single item type.
        /// </summary>
        public virtual Type GetType(EnhancedScroll scroll, int indexData)
        {
            return _baseGameMenuSelectItem.GetType();
        }

        public virtual void SetData(EnhancedScroll scroll, IEnhancedScrollItem item, int indexData)
        {
            GameMenuSelectItem selectItem = (item as GameMenuSelectItem);
            selectItem.Index = indexData;
            selectItem.UpdateData(datas[indexData]);
        }

        /// <summary>
        /// All items share the prefab's preferred layout size, whatever their index.
        /// </summary>
        public Vector2 GetSizeItem(EnhancedScroll scroll, int indexData)
        {
            return _baseGameMenuSelectItem.GetSize();
        }
        #endregion

        /// <summary>
        /// Centers the tapped item, passing false as the second argument where the public centering
        /// methods pass true.
        /// </summary>
        private void OnBetItemSelectHandler(int index)
        {
            _scrollRect.CenterItem(index, false);
        }

        protected virtual void OnCenterItem(int index, object value)
        {
            if (CenterHandler != null)
            {
                CenterHandler(this, new CenterEventArgs(index, value));
            }
        }

        public class CenterEventArgs : EventArgs
        {
            public CenterEventArgs(int index, object value)
            {
                Index = index;
                Value = value;
            }

            public int Index
            {
                get;
                private set;
            }

            public object Value
            {
                get;
                private set;
            }
        }
    }
}
