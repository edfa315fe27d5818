/*
 * Shows the end-of-round scoreboard for a Rami table. On show it reads a RoundEndMessage from
 * Data, collects the ids of seats that hold a player, sorts them by this round's points, and fills
 * one row per player with name, round points and total points. A clock counts down from the game
 * manager's waiting time, and a one-second repeating timer hides the clock once its repeat count
 * reaches that number of seconds. While the popup is visible, game start and table leave close it,
 * and table join stops the countdown. OnHide stops the countdown, drops those subscriptions and
 * turns off the last-row backgrounds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Com.Obdalio.Data;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Utils;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.Language;

namespace Com.Obdalio.View.Popup.Rami
{
    public class RamiEndRoundPopup : BasePopup
    {
        /// <summary>
        /// Seconds of the wait countdown, recomputed on every show from WaitingTime in milliseconds
        /// (15000 gives 15); OnTimerHandler also uses it as the repeat count at which the clock is
        /// hidden.
        /// </summary>
        public int NormalCountdown;
        public Text Title;
        public Text NameLabel, RoundLabel, TotalLabel;
        public GameObject[] Players;
        public Text[] PlayerNames;
        public Text[] PlayerRoundPoints, PlayerTotalPoints;
        /// <summary>
        /// Extra backgrounds under the last row, used only when two or three players are listed;
        /// OnHide switches both off so a later show with a different count starts clear.
        /// </summary>
        public GameObject Background2Last, Background3Last;

        public GameObject Countdown;
        public Text CountdownLabel;

        /// <summary>
        /// Created in OnInit, so CountDownTime must not be set before OnInit has run.
        /// </summary>
        private TimerManager.Timer timer;

        public Clock clock;

        public override PopupName Name { get { return PopupName.RoundEndPopup; } }

        /// <summary>
        /// A positive value starts the clock at that many seconds and restarts the timer from the
        /// beginning; zero or less stops the clock and resets the timer without starting it again.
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

        /// <summary>
        /// Stops the countdown by setting CountDownTime to zero.
        /// </summary>
        protected void Reset(bool resetClock = false)
        {
            CountDownTime = 0;
        }

        protected override void OnInit()
        {
            base.OnInit();

            LanguageManager lm = GlobalManager.languageManager;

            NameLabel.text = lm.Get("NOTEPAD_PLAYER");
            RoundLabel.text = lm.Get("NOTE_PAD_SCORE_ROUND");
            TotalLabel.text = lm.Get("NOTE_PAD_SCORE_TOTAL");
            CountdownLabel.text = lm.Get("WAITING_POPUP_WAIT_TEXT");

            // OnShow overwrites the timer's Repeat with NormalCountdown each time the popup opens.
            timer = new TimerManager.Timer(1, 1, OnTimerHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();

            clock.gameObject.SetActive(true);

            // Integer division truncates, so a waiting time of 15500 ms gives a 15-second
            // countdown.
            NormalCountdown = GlobalManager.GameManager.WaitingTime / 1000;

            Title.text = GlobalManager.languageManager.Get("ROUND_END_POPUP_HEADER");

            // Hides all four rows first so rows from an earlier show with more players do not stay
            // visible.
            DeactivePlayers();

            // Data is expected to be a RoundEndMessage; any other type gives null here and the
            // point lookups below throw.
            RoundEndMessage msg = Data as RoundEndMessage;

            // Both arrays hold CurrentNumberPlayer entries; Array.Copy throws if fewer ids were
            // collected. Each id's points are taken by id, as the rows read them.
            byte[] playerIds = new byte[GlobalManager.GameManager.CurrentNumberPlayer];
            short[] sortedPoints = new short[GlobalManager.GameManager.CurrentNumberPlayer];

            // Holds the PlayerId of each seat that has data, in seat order.
            System.Collections.Generic.List<byte> playerIdSorts = new System.Collections.Generic.List<byte>();

            for (int i = 0; i < GlobalManager.GameManager.Players.Count; i++)
            {
                if (GlobalManager.GameManager.Players[i].HasData)
                {
                    playerIdSorts.Add((byte)GlobalManager.GameManager.Players[i].PlayerId);
                }
            }

            Array.Copy(playerIdSorts.ToArray(), playerIds, GlobalManager.GameManager.CurrentNumberPlayer);
            // Points are indexed by player id, not by seat, so each id fetches its own round
            // score.
            for (int i = 0; i < sortedPoints.Length; i++)
                sortedPoints[i] = msg.Points[playerIds[i]];

            // Both arrays are passed in together; the rows below are filled in whatever order
            // playerIds has after this call.
            ArrayUtils.SortWithKey(sortedPoints, playerIds);

            for (int i = 0; i < GlobalManager.GameManager.CurrentNumberPlayer; i++)
            {
                byte id = playerIds[i];
                Players[i].gameObject.SetActive(true);

                PlayerNames[i].text = GlobalManager.GameManager.SearchById(id).UserInfoData.Name;
                // Round and total points are read from the message by id again rather than from
                // sortedPoints.
                PlayerRoundPoints[i].text = msg.Points[id].ToString();
                PlayerTotalPoints[i].text = msg.TotalPoints[id].ToString();

                // Only the last row can get an extra background, and only when it is row 1 or 2;
                // with three players i = 2 enables Background3Last, and with four players neither
                // is shown.
                if (i == GlobalManager.GameManager.CurrentNumberPlayer - 1)
                {
                    if (i == 1)
                        Background2Last.SetActive(true);
                    else
                    {
                        if (i == 2)
                            Background3Last.SetActive(true);
                    }
                }
            }

            CountdownLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_WAIT_TEXT");

            clock.gameObject.SetActive(true);
            // The clock is switched on again because OnTimerHandler may have hidden it during an
            // earlier show.
            CountDownTime = (sbyte)NormalCountdown;
            timer.Repeat = (sbyte)NormalCountdown;

            // These subscriptions are added on every show and removed in OnHide; the two must stay
            // paired or the handlers would run more than once.
            RamiGameManager.Instance.GameStartHandler += OnGameStartHandler;
            GlobalManager.TableManager.TableLeaveHandler += OnTableLeaveHandler;

            GlobalManager.TableManager.TableJoinHandler += OnTableJoinHandler;
        }

        private void DeactivePlayers()
        {
            // Expects at least four entries in Players.
            for (int i = 0; i < 4; i++)
            {
                Players[i].gameObject.SetActive(false);
            }
        }

        protected override void OnHide()
        {
            base.OnHide();

            // Stops the clock and the timer so no tick runs while the popup is hidden.
            CountDownTime = 0;
            timer.ResetTimer();

            GlobalManager.TableManager.TableLeaveHandler -= OnTableLeaveHandler;

            GlobalManager.TableManager.TableJoinHandler -= OnTableJoinHandler;

            RamiGameManager.Instance.GameStartHandler -= OnGameStartHandler;

            Background2Last.SetActive(false);
            Background3Last.SetActive(false);
        }

        private void OnTableJoinHandler(object sender, EventArgs e)
        {
            // A new join stops the countdown but leaves the scoreboard open.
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
            // Once the timer's CurrentRepeat reaches NormalCountdown the clock is hidden; with a
            // 15-second wait this happens on the fifteenth repeat.
            if (timer.CurrentRepeat >= NormalCountdown)
            {
                clock.gameObject.SetActive(false);
            }
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            // Title is set only in OnShow, so a language change updates just these column and wait
            // labels.
            NameLabel.text = GlobalManager.languageManager.Get("NOTEPAD_PLAYER");
            RoundLabel.text = GlobalManager.languageManager.Get("NOTE_PAD_SCORE_ROUND");
            TotalLabel.text = GlobalManager.languageManager.Get("NOTE_PAD_SCORE_TOTAL");
            CountdownLabel.text = GlobalManager.languageManager.Get("WAITING_POPUP_WAIT_TEXT");
        }
    }
}
