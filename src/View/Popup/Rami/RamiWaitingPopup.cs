/*
 * Shows the waiting screen before a Rami game starts: cost, pot, amount per loser, point target,
 * number of seated players, and a wait message, countdown clock or play-with-bot button depending
 * on the table. OnShow chooses one of four layouts, for a training table, a special table, the
 * table creator or any other player. For the creator an eight-second countdown runs, and when the
 * one-second timer's repeat count reaches it, the bot button replaces the countdown; a server
 * event saying bot play is allowed can reveal the button sooner. Events registered in OnAddEvent
 * keep the pot and player count current, and game start or table leave closes the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Table;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.Language;
using Com.Obdalio.Smartfox.Game.Common;

namespace Com.Obdalio.View.Popup.Rami
{
    public class RamiWaitingPopup : BasePopup
    {
        public override PopupName Name { get { return PopupName.WaitingPopup; } }

        /// <summary>
        /// NormalCountdown is the creator's wait in seconds; TrainingCountdown is 0, which makes
        /// CountDownTime stop the clock instead of starting it.
        /// </summary>
        public const sbyte NormalCountdown = 8, TrainingCountdown = 0;
        public Text Title;
        public Text WinnerValue;
        public Text CurrentPlayer;
        public Text[] LoserValues;
        public Text CostLabel, WinLabel, CostValue;
        public GameObject[] CostIcons;

        public GameObject Countdown;
        public Text CountdownLabel, Point;
        public LabelButton PlayWithBotButton;

        /// <summary>
        /// True after the user asks for bots; it keeps UpdateButton from re-enabling the button and
        /// picks its wait label. Cleared on show and on table leave.
        /// </summary>
        private bool isAddedBot;
        /// <summary>
        /// Normal bet list, read once in OnInit; SetIconCoin compares the bet text with its first
        /// and last entries.
        /// </summary>
        private string[] betValues;

        public Clock clock;

        public sbyte CountDownTime
        {
            set
            {
                if (value > 0)
                {
                    // The clock starts one second below the given value, so a value of 8 starts
                    // the clock at 7.
                    clock.StartTime(value - 1, 0);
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

        #region Init Method

        private TimerManager.Timer timer;

        protected override void OnInit()
        {
            base.OnInit();

            LanguageManager languageManager = GlobalManager.languageManager;

            CostLabel.text = languageManager.Get("WAITING_POPUP_YOUR_COST");
            WinLabel.text = languageManager.Get("WAITING_POPUP_1_WINNER");
            CountdownLabel.text = languageManager.Get("WAITING_POPUP_WAIT_TEXT");

            betValues = GlobalManager.parameterManager.GetArrayValue("CREDIT_PAY_FOR_JOIN", ',');

            timer = new TimerManager.Timer(1, 1, OnTimerHandler);
        }

        private void OnUpdatePotHandler(object sender, TableManager.UpdateInfoEventArgs e)
        {
            WinnerValue.text = e.UpdateInfoMessage.Jackpot.ToString();
        }

        /// <summary>
        /// Shows one coin icon for the bet. Training uses the first icon, a bet equal to the first
        /// listed bet uses the first icon, and one equal to the last listed bet uses the last icon.
        /// Any other bet maps to round(bet * icon count / last bet); with 4 icons and a last bet of
        /// 1000, a bet of 500 gives index 2.
        /// </summary>
        private void SetIconCoin(bool isTraining, string bet)
        {
            // All icons are cleared first so only one remains visible.
            for (int i = CostIcons.Length - 1; i >= 0; i--)
            {
                CostIcons[i].SetActive(false);
            }
            if (isTraining)
            {
                CostIcons[0].SetActive(true);
            }
            else
            {
                int index = 0;
                int lastIndex = betValues.Length - 1;
                // The bet is compared as text with the parameter strings, so "500" matches only
                // the exact entry "500".
                if (bet == betValues[0])
                {
                    CostIcons[index].SetActive(true);
                }
                else
                {
                    if (bet == betValues[lastIndex])
                    {
                        CostIcons[CostIcons.Length - 1].SetActive(true);
                    }
                    else
                    {
                        // Math.Round rounds halves to the nearest even number by default, so with
                        // 4 icons, a last bet of 1000 and a bet of 625, the value 2.5 becomes
                        // index 2.
                        index = (int)Math.Round((float.Parse(bet) * CostIcons.Length / float.Parse(betValues[lastIndex])));
                        CostIcons[index].SetActive(true);
                    }
                }
            }
           
        }
        #endregion

        #region Show - Hide Method
        protected override void OnShow()
        {
            base.OnShow();
            isAddedBot = false;
            // Replaces the [POINT] placeholder with the table's end-game point.
            Point.text = GlobalManager.languageManager.Get("BET_ITEM_POINT").Replace("[POINT]", GlobalManager.TableManager.EndGamePoint.ToString());

            // The branches are checked in order, so a training table never reaches the
            // special-table or creator layouts.
            if (GlobalManager.TableManager.IsTraining)
            {
                PlayWithBotButton.gameObject.SetActive(true);
                PlayWithBotButton.IsEnable = true;
                Countdown.SetActive(false);
                PlayWithBotButton.Labels[0].text = GlobalManager.languageManager.Get("WAITING_POPUP_PLAY_WITH_BOT_1");
                // Since TrainingCountdown is 0, this stops the clock, and the bot button is shown
                // and enabled right away.
                CountDownTime = TrainingCountdown;
                timer.Repeat = TrainingCountdown;
            }
            else if (GlobalManager.TableManager.IsSpecialTable)
            {
                clock.gameObject.SetActive(false);
                Countdown.SetActive(true);
                PlayWithBotButton.gameObject.SetActive(false);
            }
            else if (GlobalManager.TableManager.CreatorId == GlobalManager.GameManager.South.PlayerId)
            {
                PlayWithBotButton.Labels[0].text = GlobalManager.languageManager.Get("WAITING_POPUP_WAIT_ANOTHER_PLAYER");
                CountDownTime = NormalCountdown;
                timer.Repeat = NormalCountdown;
                Countdown.SetActive(true);
                clock.gameObject.SetActive(true);
                PlayWithBotButton.gameObject.SetActive(false);
                // Passing false skips the creator check, so the button stays hidden during the
                // countdown and only its enabled state and label are refreshed.
                UpdateButton(false);
            }
            else
            {
                // Any other player: the clock and timer are not started, and only the wait message
                // shows.
                Countdown.SetActive(true);
                clock.gameObject.SetActive(false);
                CountdownLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_WAIT_ANOTHER_PLAYER");

                PlayWithBotButton.gameObject.SetActive(false);
                PlayWithBotButton.IsEnable = false;
            }

            SetIconCoin(GlobalManager.TableManager.IsTraining, GlobalManager.TableManager.CreditForJoin.ToString());
            // Dots are removed only from the displayed cost, so "1.000" shows as "1000", while
            // SetIconCoin receives the text with its dots.
            CostValue.text = GlobalManager.TableManager.CreditForJoin.ToString().Replace(".", string.Empty);
            WinnerValue.text = GlobalManager.TableManager.CurrentPot.ToString();
            for (int i = 0; i < LoserValues.Length; i++)
            {
                LoserValues[i].text = GlobalManager.TableManager.CreditForLose.ToString();
            }
            UpdateNumPlayer();
        }

        /// <summary>
        /// Each subscription added here has a matching removal in OnRemoveEvent.
        /// </summary>
        protected override void OnAddEvent()
        {
            base.OnAddEvent();

            RamiGameManager.Instance.GameStartHandler += OnGameStartHandler;
            GlobalManager.TableManager.TableLeaveHandler += OnTableLeaveHandler;

            RamiGameManager.Instance.PlayerLeaveHandler += OnPlayerEventHandler;
            RamiGameManager.Instance.PlayerJoinHandler += OnPlayerEventHandler;
            GlobalManager.TableManager.PlayableWithBotHandler += OnPlayableWithBotHandler;

            GlobalManager.TableManager.UpdateTableInfoHandler += OnUpdatePotHandler;

            GlobalManager.TableManager.ChangeCreatorHandler += OnChangeCreatorHandler;

            PlayWithBotButton.ClickHandler += OnClickPlayWithBotHandler;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();

            GlobalManager.TableManager.TableLeaveHandler -= OnTableLeaveHandler;

            RamiGameManager.Instance.PlayerLeaveHandler -= OnPlayerEventHandler;
            RamiGameManager.Instance.PlayerJoinHandler -= OnPlayerEventHandler;

            RamiGameManager.Instance.GameStartHandler -= OnGameStartHandler;

            GlobalManager.TableManager.PlayableWithBotHandler -= OnPlayableWithBotHandler;

            GlobalManager.TableManager.UpdateTableInfoHandler -= OnUpdatePotHandler;
            GlobalManager.TableManager.ChangeCreatorHandler -= OnChangeCreatorHandler;

            PlayWithBotButton.ClickHandler -= OnClickPlayWithBotHandler;
        }


        /// <summary>
        /// Uses the plural word only when more than one player is seated; 0 and 1 both take the
        /// singular.
        /// </summary>
        private void UpdateNumPlayer()
        {
            int current = GlobalManager.GameManager.CurrentNumberPlayer;
            CurrentPlayer.text = current + " " + (current > 1 ? GlobalManager.languageManager.Get("PLAYERS") : GlobalManager.languageManager.Get("PLAYER"));
        }

        protected override void OnShowComplete()
        {
            base.OnShowComplete();

            // If the game is already under way when the show finishes, there is nothing to wait
            // for, so the popup closes at once.
            if (GlobalManager.TableManager.Status != TableStatus.NotPlaying)
            {
                GlobalManager.popupManager.HidePopup(this);
            }
        }
        protected override void OnHide()
        {
            base.OnHide();

            // Stops the clock and the timer so no tick runs while the popup is hidden.
            CountDownTime = 0;
            timer.ResetTimer();
        }
        #endregion

        #region Event Handler
        private void OnTableLeaveHandler(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HidePopup(this);
            isAddedBot = false;
        }

        private void OnPlayerEventHandler(object sender, PlayerEventArgs e)
        {
            UpdateNumPlayer();
        }

        private void OnGameStartHandler(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HidePopup(this);
        }

        /// <summary>
        /// This event reveals and enables the button on any table that is not special, whatever the
        /// countdown or creator, and it always sets the label.
        /// </summary>
        private void OnPlayableWithBotHandler(object sender, EventArgs e)
        {
            PlayWithBotButton.Labels[0].text = GlobalManager.languageManager.Get("WAITING_POPUP_PLAY_WITH_BOT_1");
            if (GlobalManager.TableManager.IsSpecialTable == false)
            {
                Countdown.SetActive(false);
                PlayWithBotButton.gameObject.SetActive(true);
                PlayWithBotButton.IsEnable = true;
            }
        }

        private void OnChangeCreatorHandler(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Training tables only get their label set. Otherwise, on a table that is not special, the
        /// creator (when the check is on) sees the button in place of the countdown, and the button
        /// is enabled unless bots were already requested. The label shows the wait text after a bot
        /// request and the play-with-bot text before it.
        /// </summary>
        private void UpdateButton(bool isCheckCreator = true)
        {
            if (GlobalManager.TableManager.IsTraining)
            {
                PlayWithBotButton.Labels[0].text = GlobalManager.languageManager.Get("WAITING_POPUP_PLAY_WITH_BOT_1");
            }
            else
            {
                if (GlobalManager.TableManager.IsSpecialTable == false)
                {
                    if (isCheckCreator && GlobalManager.TableManager.CreatorId == GlobalManager.GameManager.South.PlayerId)
                    {
                        PlayWithBotButton.gameObject.SetActive(true);
                        Countdown.SetActive(false);
                    }
                    if (isAddedBot == false)
                    {
                        PlayWithBotButton.IsEnable = true;
                    }
                }

                PlayWithBotButton.Labels[0].text = GlobalManager.languageManager.Get(isAddedBot ? "WAITING_POPUP_WAIT_ANOTHER_PLAYER" : "WAITING_POPUP_PLAY_WITH_BOT_3");
            }
        }

        private void OnTimerHandler(TimerManager.Timer timer)
        {
            // The threshold depends on the table type: 0 for training and 8 otherwise.
            int countdown = GlobalManager.TableManager.IsTraining ? TrainingCountdown : NormalCountdown;
            // For a creator on a normal table, the countdown is swapped for an enabled bot button
            // once CurrentRepeat reaches 8.
            if (!GlobalManager.TableManager.IsSpecialTable && timer.CurrentRepeat >= countdown && GlobalManager.TableManager.CreatorId == GlobalManager.GameManager.South.PlayerId)
            {
                Countdown.SetActive(false);
                PlayWithBotButton.gameObject.SetActive(true);
                PlayWithBotButton.IsEnable = true;
            }
        }

        private void OnClickPlayWithBotHandler(object sender, EventArgs e)
        {
            // The button is disabled and isAddedBot is set before the request so repeat clicks
            // cannot send PlayWithBot again, and UpdateButton will not re-enable it.
            PlayWithBotButton.IsEnable = false;
            PlayWithBotButton.Labels[0].text = GlobalManager.languageManager.Get("WAITING_POPUP_WAIT_ANOTHER_PLAYER");
            CountDownTime = 0;
            isAddedBot = true;
            GlobalManager.TableManager.PlayWithBot();
        }
        #endregion

        #region Other Methods
        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            CostLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_YOUR_COST");
            WinLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_1_WINNER");
            CountdownLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_WAIT_TEXT");
            Point.text = GlobalManager.languageManager.Get("BET_ITEM_POINT").Replace("[POINT]", GlobalManager.TableManager.EndGamePoint.ToString());
            // Runs with the creator check on, so for the creator a language change can reveal the
            // bot button before the countdown ends.
            UpdateButton();
        }
        #endregion
    }
}
