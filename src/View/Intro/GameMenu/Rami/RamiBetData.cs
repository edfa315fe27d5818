/*
 * Adds the game's point target to a bet option; the constructor takes chip, point, training flag
 * and index, and passes index, chip and training flag to BetData in that order.
 */
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View.Component.BetSelect;
using Com.Obdalio.View.Intro.GameMenu;
using UnityEngine;

namespace Com.Obdalio.View.Intro.GameMenu.Rami
{
    public class RamiBetData : BetData
    {
        public RamiBetData(int chip, int point, bool isTraining, int index) : base(index, chip, isTraining)
        {
            Point = point;
        }

        /// <summary>
        /// Gets the point of the bet.
        /// </summary>
        /// <value>The point.</value>
        public int Point { get; private set; }
    }
}
