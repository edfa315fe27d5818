/*
 * Offers a buyback after a Rami round. It shows the round's point totals, a countdown clock and
 * the chip cost, with one icon picked to match that cost. The Buyback and Quit buttons send the
 * player's choice to the game manager and lock both buttons. The popup hides itself when a game or
 * round starts or the table is left. Joining a table only stops its countdown.
 */
using System;
using Com.Obdalio.Data;
using Com.Obdalio.Language;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Utils;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Control;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Rami
{
    public class RamiBuybackPopup : BasePopup
    {
        public override PopupName Name => PopupName.BuybackPopup;



        /// <summary>
        /// Holds the countdown in seconds, taken from the game manager's waiting time in
        /// milliseconds. For example, 15000 becomes 15.
        /// </summary>
        public int NormalCountdown;

        public Text CostLabel;
        public Text TotalPointLabel;
        public GameObject[] TotalPointsObject;
        public Text[] TotalPoints;
        public GameObject ThirdBackgroundPoint;
        public Text CostValue;
        public GameObject[] CostIcons;
        public int[] betValues;

        /// <summary>
        /// A positive value starts the clock at that many seconds and restarts the timer. Zero or a
        /// negative value stops the clock and only resets the timer.
        /// </summary>
        public sbyte CountDownTime
        {
            set
            {
                if (value > 0)
                {
                    clock.StartTime(value, 0);
                    timer.ResetTimer();
                    timer.StartTimer();
                }
                else
                {
                    clock.StopTime(false);
                    timer.ResetTimer();
                }
            }
        }
        public Text CountdownLabel;
        public LabelButton BuybackButton;
        public LabelButton QuitButton;

        private TimerManager.Timer timer;

        /// <summary>
        /// Holds the chip cost of buying back, worked out in OnShow.
        /// </summary>
        private int chipBuyback;


        public Clock clock;
        /// <summary>
        /// Stops the countdown by setting CountDownTime to 0.
        /// </summary>
        protected void Reset(bool resetClock = false)
        {
            CountDownTime = 0;
        }
        protected override void OnInit()
        {
            base.OnInit();
            var language = GlobalManager.languageManager;
            CostLabel.text = language.Get("WAITING_POPUP_YOUR_COST");
            TotalPointLabel.text = language.Get("WAITING_POPUP_1_WINNER");
            CountdownLabel.text = language.Get("BUYBACK");
            BuybackButton.ClickHandler += OnClickBuybackButtonHandler;
            QuitButton.ClickHandler += OnClickQuitButtonHandler;

            // Both game start and round start end the buyback offer through the same handler.
            GlobalManager.GameManager.GameStartHandler += OnGameStartHandler;
            GlobalManager.GameManager.RoundStartHandler += OnGameStartHandler;
            GlobalManager.TableManager.TableLeaveHandler += OnTableLeaveHandler;
            GlobalManager.TableManager.TableJoinHandler += OnTableJoinHandler;

            timer = new TimerManager.Timer(1, 1, OnTimerHandler);
            // SetIconCoin treats the first and last entries of this list as the ends of the cost
            // scale, so it must not be empty.
            betValues = GlobalManager.parameterManager.GetArrayValue<int>("CREDIT_PAY_FOR_JOIN");
        }
        protected override void OnShow()
        {
            base.OnShow();
            NormalCountdown = GlobalManager.GameManager.WaitingTime / 1000;
            // The cost is CreditForJoin times CREDIT_BUY_BACK percent, truncated to int. For
            // example, 1000 at 50 gives 500. Training tables always cost 0.
            chipBuyback = GlobalManager.TableManager.IsTraining ? 0 : (int)(GlobalManager.TableManager.CreditForJoin * (GlobalManager.wsManager.Parameter.GetValue<float>("CREDIT_BUY_BACK") / 100));

            BuybackButton.IsEnable = true;
            QuitButton.IsEnable = true;
            DeactiveTotalPointObject();
            // Data must be a RoundEndMessage. Anything else gives null here, and reading
            // TotalPoints then throws.
            var data = this.Data as RoundEndMessage;

            //set totalpoint
            int playerCount = data.TotalPoints.Length;

            // playerIds takes the first playerCount ids from 0 to 3. More than four totals makes
            // Array.Copy throw.
            byte[] sortArr = { 0, 1, 2, 3 };
            byte[] playerIds = new byte[playerCount];
            Array.Copy(sortArr, playerIds, playerCount);
            // A sorted copy: the seats read the message's totals by player id.
            short[] totals = (short[])data.TotalPoints.Clone();
            ArrayUtils.SortWithKey(totals, playerIds);
            // The extra background is shown only for a three-player round.
            if (playerCount == 3)
            {
                ThirdBackgroundPoint.SetActive(true);
            }
            else
            {
                ThirdBackgroundPoint.SetActive(false);
            }

            // TotalPointsObject and TotalPoints need at least playerCount entries.
            // DeactiveTotalPointObject needs four.
            for (var i = 0; i < playerCount; i++)
            {
                TotalPointsObject[i].gameObject.SetActive(true);

                TotalPoints[i].text = totals[i].ToString();
            }
            //end total point
            clock.gameObject.SetActive(true);

            // NormalCountdown is cast to sbyte, so values above 127 wrap. For example, 200 becomes
            // -56, and CountDownTime then stops the clock instead of starting it.
            CountDownTime = (sbyte)NormalCountdown;
            timer.Repeat = (sbyte)NormalCountdown;

            CostValue.text = chipBuyback.ToString();
            SetIconCoin(chipBuyback);
        }

        private void DeactiveTotalPointObject()
        {
            for (int i = 0; i < 4; i++)
            {
                TotalPointsObject[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// All icons are hidden, then exactly one is shown. The first bet maps to the first icon
        /// and the last bet to the last icon. Any other cost uses floor(cost × icon count ÷ last
        /// bet). For example, with 5 icons, a last bet of 1000 and a cost of 450, floor(2.25) gives
        /// index 2. A cost above the last bet gives an index past the array and throws.
        /// </summary>
        private void SetIconCoin(int cost)
        {
            //foreach icon 
            for (int i = CostIcons.Length - 1; i >= 0; i--)
            {
                CostIcons[i].SetActive(false);
            }

            int index = 0;
            var lastIndex = betValues.Length - 1;


            if (cost == betValues[0]) //first value in array
            {
                CostIcons[index].SetActive(true);
            }
            else if (cost == betValues[lastIndex])  //last value in array
            {
                CostIcons[CostIcons.Length - 1].SetActive(true);
            }
            else
            {
                index = (int)Math.Floor(cost * (float)CostIcons.Length / betValues[lastIndex]);
                CostIcons[index].SetActive(true);
            }
        }

        /// <summary>
        /// Hiding stops the clock so it does not keep running behind a closed popup.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            CountDownTime = 0;
            timer.ResetTimer();
        }
        /// <summary>
        /// Joining a table stops the countdown but leaves the popup open.
        /// </summary>
        private void OnTableJoinHandler(object sender, EventArgs e)
        {
            Reset();
        }

        private void OnTableLeaveHandler(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HidePopup(this);
        }

        private void OnGameStartHandler(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HidePopup(this);
        }

        private void OnTimerHandler(TimerManager.Timer timer)
        {
        }

        /// <summary>
        /// Both buttons are locked until the next OnShow to prevent a second request. A buyback is
        /// requested only if the chip balance covers the cost. Otherwise false is sent, just as
        /// Quit does.
        /// </summary>
        private void OnClickBuybackButtonHandler(object sender, EventArgs e)
        {
            BuybackButton.IsEnable = false;
            QuitButton.IsEnable = false;
            GlobalManager.GameManager.Buyback(GlobalManager.wsManager.Credit.Chip >= chipBuyback);
        }

        private void OnClickQuitButtonHandler(object sender, EventArgs e)
        {
            BuybackButton.IsEnable = false;
            QuitButton.IsEnable = false;
            GlobalManager.GameManager.Buyback(false);
        }

        /// <summary>
        /// Unlike OnInit, this also sets the two button captions.
        /// </summary>
        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            CostLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_YOUR_COST");
            TotalPointLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_1_WINNER");
            CountdownLabel.text = GlobalManager.languageManager.Get("BUYBACK");

            BuybackButton.Labels[0].text = GlobalManager.languageManager.Get("BUYBACK");
            QuitButton.Labels[0].text = GlobalManager.languageManager.Get("QUIT");
        }
    }
}
