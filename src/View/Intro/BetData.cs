/*
 * Holds one bet option (its position, chip amount and training flag), and only the chip can change
 * after construction.
 */
using System;

namespace Com.Obdalio.View.Intro
{
    public class BetData
    {
        public event Action<int> ChangeChipHandler;

        public BetData(int index, int chip, bool isTraining)
        {
            Index = index;
            Chip = chip;
            IsTraining = isTraining;
        }

        public int Index
        {
            get;
            private set;
        }

        public int Chip
        {
            get;
            private set;
        }

        public bool IsTraining
        {
            get;
            private set;
        }

        /// <summary>
        /// Raises ChangeChipHandler on every call, even when the amount has not changed.
        /// </summary>
        public void UpdateChip(int chip)
        {
            Chip = chip;
            OnChangeChip(Chip);
        }

        protected virtual void OnChangeChip(int chip)
        {
            if (ChangeChipHandler != null)
            {
                ChangeChipHandler(chip);
            }
        }
    }
}
