/*
 * Shows one SwitchingPanelItem at a time from SwitchingItems and moves through them in a cycle.
 * OnInit caches the array length, subscribes to every item's go-next and go-back events, then
 * initializes each item. Those events call ShowNextItem and ShowBackItem, which wrap the index
 * around the ends. Each show call shows the chosen item and then hides all the others. Index
 * wrapping takes a remainder by _length, so navigation depends on OnInit having run with a
 * non-empty array; a zero length throws DivideByZeroException.
 */
using Com.Obdalio.View.Component.Control;
using System;

namespace Com.Obdalio.View.Component.Control {
    public class SwitchingPanel : BaseView {
        /// <summary>
        /// Items to switching
        /// </summary>
        public SwitchingPanelItem[] SwitchingItems;

        /// <summary>
        /// Index of the shown item; it starts at 0 and HideAllItems resets it to 0.
        /// </summary>
        private int _currentItemIndex;

        /// <summary>
        /// Length of SwitchingItems array;
        /// </summary>
        private int _length;

        private int CurrentIndex {
            get {
                return _currentItemIndex;
            }

            set {
                _currentItemIndex = value;
            }
        }

        protected void OnItemGoNext(object sender, EventArgs e)
        {
            ShowNextItem();
        }

        protected void OnItemGoBack(object sender, EventArgs e)
        {
            ShowBackItem();
        }

        protected override void OnInit()
        {
            base.OnInit();
            // The length is cached once here, so items added to the array later are not
            // subscribed, initialized or cycled.
            _length = SwitchingItems.Length;
            // Runs after _length is set, because the subscribe and unsubscribe loops stop at
            // _length.
            AddEvent();
            for (int i = 0; i < _length; i++) {
                SwitchingItems[i].Init();
            }
        }

        protected override void OnAddEvent()
        {
            base.OnAddEvent();
            for (int i = 0; i < _length; i++) {
                SwitchingItems[i].OnGoBackHandler += OnItemGoBack;
                SwitchingItems[i].OnGoNextHandler += OnItemGoNext;
            }
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();
            for (int i = 0; i < _length; i++) {
                SwitchingItems[i].OnGoBackHandler -= OnItemGoBack;
                SwitchingItems[i].OnGoNextHandler -= OnItemGoNext;
            }
        }

        public void ShowNextItem()
        {
            ++CurrentIndex;
            // Wraps past the end; with 3 items, index 2 becomes 3 and then 0.
            CurrentIndex = CurrentIndex % _length;
            // The new item is shown before the others are hidden.
            SwitchingItems[CurrentIndex].Show(false);
            for (int i = 0; i < _length; i++) {
                if (i != CurrentIndex)
                    SwitchingItems[i].Hide(false);
            }
        }

        public void ShowBackItem()
        {
            --CurrentIndex;
            // C# remainders keep the sign, so _length is added before the second remainder; with 3
            // items, 0 becomes -1, -1 % 3 is -1, +3 gives 2, and 2 % 3 is 2.
            CurrentIndex = (CurrentIndex % _length + _length) % _length;
            SwitchingItems[CurrentIndex].Show(false);
            for (int i = 0; i < _length; i++) {
                if (i != CurrentIndex)
                    SwitchingItems[i].Hide(false);
            }
        }

        public void Show()
        {
            // Only shows the current item and leaves the others as they are.
            SwitchingItems[CurrentIndex].Show(false);
        }

        public void ShowItem(int indexItem)
        {
            // The index is stored as given, with no wrapping.
            CurrentIndex = indexItem;
            SwitchingItems[indexItem].Show(false);

            for (int i = 0; i < _length; i++) {
                if (i != indexItem)
                    SwitchingItems[i].Hide(false);
            }
        }

        public void HideAllItems(bool isForce = false)
        {
            for (int i = 0; i < _length; i++) {
                SwitchingItems[i].Hide(isForce);
            }
            // After this, ShowNextItem shows item 1 and Show shows item 0.
            CurrentIndex = 0;
        }
    }
}
