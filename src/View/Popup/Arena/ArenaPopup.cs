/*
 * Main arena popup: it lets the player buy into the current arena, search for a match or cancel
 * the search, and retire or collect a reward. OnAddEvent subscribes to button clicks, ArenaManager
 * match events, the network connection event and web-service arena events, and OnRemoveEvent
 * unsubscribes the same set. Most handlers end in three refresh methods: UpdateFindMatchButton,
 * UpdateFindingMatchComponent and UpdateClaimRewardButton. These rebuild visibility, enablement
 * and labels from GlobalManager.wsManager.Arena and ArenaManager.IsFindingMatch instead of keeping
 * local state. Started, closed and ended arena events show a loading overlay, and the matching
 * Load...ArenaComplete handlers hide it. Joining and claiming go through ArenaService callbacks
 * that reload account data before the UI is refreshed.
 */
namespace Com.Obdalio.View.Popup.Arena
{
    using Com.Obdalio.Data;
    using Com.Obdalio.Helper;
    using Com.Obdalio.Language;
    using Com.Obdalio.Smartfox;
    using Com.Obdalio.Smartfox.Arena;
    using Com.Obdalio.Utils;
    using Com.Obdalio.View.Component.Control;
    using Com.Obdalio.View.Component.Tab;
    using Com.Obdalio.WebService;
    using Com.Obdalio.WebService.Arena;
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class ArenaPopup : BasePopup
    {
        private const int UPDATE_ONLINE_PLAYER_TIME = 4;

        public Text SubTitle;
        public TabGroup Tabs;
        public ArenaStreakPanel RewardListPanel;
        public ArenaJackpotPanel JackpotPanel;
        public LabelButton FindMatchBtn;
        public LabelButton CollectRewardBtn;
        public LabelButton CancelBtn;
        public GameObject FindingObj;
        public Text FindingMatchLabel;
        public Text CountTimeValue;

        public override PopupName Name
        {
            get
            {
                return PopupName.ArenaPopup;
            }
        }

        /// <summary>
        /// Every subscription here has a matching removal in OnRemoveEvent. A new handler must be
        /// added to both, or it keeps firing after removal or gets subscribed twice.
        /// </summary>
        protected override void OnAddEvent()
        {
            base.OnAddEvent();

            this.FindMatchBtn.ClickHandler += OnClickFindMatch;
            this.CancelBtn.ClickHandler += OnClickCancel;
            this.CollectRewardBtn.ClickHandler += OnCollectReward;
            GlobalManager.ArenaManager.StartFindingMatchHandler += OnStartFindMatch;
            GlobalManager.ArenaManager.ArenaMatchReadyHandler += OnArenaMatchReady;
            GlobalManager.ArenaManager.StopFindingMatchHandler += OnStopFindMatch;
            GlobalManager.ArenaManager.CannotStartMatchHandler += OnCannotStartMatch;
            GlobalManager.ArenaManager.FindingMatchUpdateTimeHandler += this.UpdateCountingTime;
            GlobalManager.smartfoxManager.NetworkConnectionHandler += this.OnNetworkConnection;
            GlobalManager.ArenaManager.EliminatedHandler += this.OnEliminatedHandler;
            GlobalManager.ArenaManager.ArenaNotAvailableHandler += this.OnArenaNotAvailable;
            GlobalManager.ArenaManager.PlayerStreakMaxHandler += this.OnPlayerStreakMax;
            GlobalManager.ArenaManager.ArenaStartedHandler += this.OnArenaStarted;
            GlobalManager.ArenaManager.ArenaEndedHandler += this.OnArenaEnded;
            GlobalManager.ArenaManager.ArenaClosedHandler += this.OnArenaClosed;
            GlobalManager.wsManager.Arena.ActiveArenaRemovedHandler += this.OnActiveArenaRemoved;
            GlobalManager.wsManager.Arena.LoadStartedArenaCompleteHandler += this.OnLoadStartedArenaComplete;
            GlobalManager.wsManager.Arena.LoadClosedArenaCompleteHandler += this.OnLoadClosedArenaComplete;
            GlobalManager.wsManager.Arena.LoadEndedArenaCompleteHandler += this.OnLoadEndedArenaComplete;
        }

        protected override void OnRemoveEvent()
        {
            base.OnRemoveEvent();

            this.FindMatchBtn.ClickHandler -= OnClickFindMatch;
            this.CancelBtn.ClickHandler -= OnClickCancel;
            this.CollectRewardBtn.ClickHandler -= OnCollectReward;
            GlobalManager.ArenaManager.StartFindingMatchHandler -= OnStartFindMatch;
            GlobalManager.ArenaManager.ArenaMatchReadyHandler -= OnArenaMatchReady;
            GlobalManager.ArenaManager.StopFindingMatchHandler -= OnStopFindMatch;
            GlobalManager.ArenaManager.CannotStartMatchHandler -= OnCannotStartMatch;
            GlobalManager.ArenaManager.FindingMatchUpdateTimeHandler -= this.UpdateCountingTime;
            GlobalManager.smartfoxManager.NetworkConnectionHandler -= this.OnNetworkConnection;
            GlobalManager.ArenaManager.EliminatedHandler -= this.OnEliminatedHandler;
            GlobalManager.ArenaManager.ArenaNotAvailableHandler -= this.OnArenaNotAvailable;
            GlobalManager.ArenaManager.PlayerStreakMaxHandler -= this.OnPlayerStreakMax;
            GlobalManager.ArenaManager.ArenaStartedHandler -= this.OnArenaStarted;
            GlobalManager.ArenaManager.ArenaEndedHandler -= this.OnArenaEnded;
            GlobalManager.ArenaManager.ArenaClosedHandler -= this.OnArenaClosed;
            GlobalManager.wsManager.Arena.ActiveArenaRemovedHandler -= this.OnActiveArenaRemoved;
            GlobalManager.wsManager.Arena.LoadStartedArenaCompleteHandler -= this.OnLoadStartedArenaComplete;
            GlobalManager.wsManager.Arena.LoadClosedArenaCompleteHandler -= this.OnLoadClosedArenaComplete;
            GlobalManager.wsManager.Arena.LoadEndedArenaCompleteHandler -= this.OnLoadEndedArenaComplete;
        }

        /// <summary>
        /// Resets to the first tab and keeps the overlay up until OnLoadStartedArenaComplete hides
        /// it.
        /// </summary>
        private void OnArenaStarted(object sender, ArenaStartedArgs e)
        {
            Tabs.Index = 0;
            GlobalManager.popupManager.ShowLoading(this, null);
        }


        private void OnArenaClosed(object sender, ArenaClosedArgs e)
        {
            Tabs.Index = 0;
            GlobalManager.popupManager.ShowLoading(this, null);
        }

        private void OnArenaEnded(object sender, ArenaEndedArgs e)
        {
            Tabs.Index = 0;
            GlobalManager.popupManager.ShowLoading(this, null);
        }

        /// <summary>
        /// Hides the overlay shown by OnArenaStarted and rebuilds only the find-match button.
        /// </summary>
        private void OnLoadStartedArenaComplete(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HideLoading(this, false);
            this.UpdateFindMatchButton();
        }


        private void OnLoadClosedArenaComplete(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HideLoading(this, false);
            this.UpdateFindMatchButton();
        }

        /// <summary>
        /// After an ended arena is loaded, all three refresh methods run, not only the find-match
        /// button.
        /// </summary>
        private void OnLoadEndedArenaComplete(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HideLoading(this, false);
            this.UpdateFindMatchButton();
            this.UpdateClaimRewardButton();
            this.UpdateFindingMatchComponent();
        }

        /// <summary>
        /// The arena no longer exists, so an error message is opened and this popup is closed.
        /// </summary>
        private void OnArenaNotAvailable(object sender, EventArgs e)
        {
            var hash = new Hashtable();
            hash.Add("title", GlobalManager.languageManager.Get("MESSAGE_POPUP_ERROR_TITLE"));
            hash.Add("content", GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_NOT_EXIST"));
            GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, hash);
            GlobalManager.popupManager.HidePopup(this, false);
        }

        /// <summary>
        /// Only informs the player; unlike OnArenaNotAvailable, the popup stays open.
        /// </summary>
        private void OnPlayerStreakMax(object sender, EventArgs e)
        {
            var hash = new Hashtable();
            hash.Add("title", GlobalManager.languageManager.Get("MESSAGE_POPUP_ERROR_TITLE"));
            hash.Add("content", GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_MAX_LEVEL"));
            GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, hash);
        }

        /// <summary>
        /// Called on each search timer tick; the timer's CurrentRepeat count is formatted by
        /// DateTimeUtils.GetMinute.
        /// </summary>
        private void UpdateCountingTime(object sender, ArenaFindMatchTimerUpdateArgs e)
        {
            this.CountTimeValue.text = DateTimeUtils.GetMinute(e.Timer.CurrentRepeat);
        }

        /// <summary>
        /// Ignores elimination messages for any arena other than the one now held in
        /// wsManager.Arena.
        /// </summary>
        private void OnEliminatedHandler(object sender, ArenaEliminatedArgs e)
        {
            var ws = GlobalManager.wsManager;
            if (ws.Arena.Id == e.Message.ArenaId)
            {
                this.UpdateFindMatchButton();
                this.UpdateFindingMatchComponent();
                this.UpdateClaimRewardButton();
            }
        }

        /// <summary>
        /// Losing the connection closes the popup; a restored connection (HasConnection true) does
        /// nothing here.
        /// </summary>
        private void OnNetworkConnection(object sender, NetworkArgs e)
        {
            if (!e.HasConnection)
            {
                GlobalManager.popupManager.HidePopup(this, false);
            }
        }

        private void OnCannotStartMatch(object sender, CannotStartGameArgs e)
        {
            this.UpdateFindMatchButton();
            this.UpdateFindingMatchComponent();
            this.UpdateClaimRewardButton();
        }

        /// <summary>
        /// Cancel is disabled only when CancelFindMatch returns true. The rest of the UI is left to
        /// OnStopFindMatch.
        /// </summary>
        private void OnClickCancel(object sender, EventArgs e)
        {
            if (GlobalManager.ArenaManager.CancelFindMatch())
            {
                CancelBtn.IsEnable = false;
            }
        }

        private void OnStopFindMatch(object sender, EventArgs e)
        {
            this.UpdateFindMatchButton();
            this.UpdateFindingMatchComponent();
            this.UpdateClaimRewardButton();
        }

        private void OnStartFindMatch(object sender, EventArgs e)
        {
            this.UpdateFindMatchButton();
            this.UpdateFindingMatchComponent();
            this.UpdateClaimRewardButton();
        }

        /// <summary>
        /// Takes one of two paths depending on account status. A PLAYING account with a positive
        /// streak opens the retire popup. A REWARDED, REFUND or JACKPOT account claims through
        /// ArenaService. Nothing happens for a null account or any other status, including PLAYING
        /// with streak 0.
        /// </summary>
        private void OnCollectReward(object sender, EventArgs e)
        {
            var ws = GlobalManager.wsManager;
            var arenaAccount = ws.Arena.Account;
            if (arenaAccount != null)
            {
                if (arenaAccount.Status == ArenaAccountStatus.PLAYING && arenaAccount.Streak > 0)
                {
                    var hash = new Hashtable();
                    Action retireComplete = () =>
                    {
                        this.RewardListPanel.UpdateArenaStreak();
                        this.UpdateFindMatchButton();
                        this.UpdateClaimRewardButton();
                        GlobalManager.popupManager.HideLoading(this, false);
                    };
                    // The retire popup receives this callback in its Hashtable under
                    // "_onRetireComplete". The callback refreshes the streak list and both buttons
                    // and hides the loading overlay.
                    hash["_onRetireComplete"] = retireComplete;
                    GlobalManager.popupManager.ShowPopup(PopupName.ArenaRetirePopup, hash);
                }
                else if (arenaAccount.Status == ArenaAccountStatus.REWARDED || arenaAccount.Status == ArenaAccountStatus.REFUND || arenaAccount.Status == ArenaAccountStatus.JACKPOT)
                {
                    // Disabled before the request so a second claim cannot be sent while one is
                    // pending. It is only re-evaluated by UpdateClaimRewardButton inside the
                    // callback.
                    CollectRewardBtn.IsEnable = false;
                    GlobalManager.popupManager.ShowLoading(this, null);
                    Action<Response> callback = (response) =>
                    {
                        if (response.Code == ResponseCode.Ok)
                        {
                            // arenaAccount is the reference read before the request, so its
                            // pre-claim streak and reward are what get tracked.
                            AnalyticsHelper.Instance.TrackArenaReceiveBonus(arenaAccount.Streak, arenaAccount.Reward);
                            // The panels and buttons read wsManager.Arena.Account, so the accounts
                            // are reloaded before anything is refreshed.
                            ws.Arena.LoadArenaAccounts(() =>
                            {
                                this.RewardListPanel.UpdateArenaStreak();
                                this.UpdateRewardPanels();
                                this.UpdateFindMatchButton();
                                this.UpdateClaimRewardButton();
                                GlobalManager.popupManager.HideLoading(this, false);
                            });
                        }
                        else
                        {
                            this.UpdateFindMatchButton();
                            this.UpdateClaimRewardButton();
                            GlobalManager.popupManager.HideLoading(this, false);
                            Hashtable hash = new Hashtable();
                            hash.Add("title", GlobalManager.languageManager.Get("MESSAGE_POPUP_ERROR_TITLE"));
                            hash.Add("content", GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_CANT_RETIRE"));
                            GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, hash);
                        }
                    };
                    ArenaService.ClaimRewardArena(ws.Arena.Id, callback);
                }
            }
        }

        /// <summary>
        /// A ready match refreshes the find-match button and the search display, but not the claim
        /// button.
        /// </summary>
        private void OnArenaMatchReady(object sender, MatchReadyArgs e)
        {
            this.UpdateFindMatchButton();
            this.UpdateFindingMatchComponent();
        }

        /// <summary>
        /// With no arena account, the click buys an entry through JoinArena. A successful join then
        /// runs in sequence: reload accounts, then reload ranks for the arena's variant, then hide
        /// the overlay, start FindMatch and refresh the claim button. With an account, FindMatch is
        /// called directly, and only a true result is tracked and disables the button.
        /// </summary>
        private void OnClickFindMatch(object sender, EventArgs e)
        {
            var ws = GlobalManager.wsManager;
            // Read before any asynchronous call, so the chained callbacks search in the arena that
            // was clicked.
            var arenaId = ws.Arena.Id;

            if (ws.Arena.Account == null)
            {
                FindMatchBtn.IsEnable = false;
                GlobalManager.popupManager.ShowLoading(this, null);
                Action<Response> callback = (response) =>
                {
                    if (response.Code == ResponseCode.Ok)
                    {
                        Hashtable hash = new Hashtable();
                        hash.Add("title", GlobalManager.languageManager.Get("MESSAGE_POPUP_TITLE"));
                        hash.Add("content", GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_JOINED"));
                        GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, hash);
                        Tabs.Index = 0;
                        var arena = ws.Arena.Item;
                        // Enrollment is tracked as a cost, so a price of 500 is reported as -500.
                        AnalyticsHelper.Instance.TrackArenaEnroll(-arena.Price);
                        Action onLoadArenaAccountComplete = () =>
                        {
                            Action onLoadArenaRankCompleteHandler = () =>
                            {
                                GlobalManager.popupManager.HideLoading(this, false);
                                GlobalManager.ArenaManager.FindMatch(arenaId);
                                this.UpdateClaimRewardButton();
                            };
                            ws.Arena.LoadArenaRanks(NumberUtils.ToArray(arena.Variant), onLoadArenaRankCompleteHandler);
                        };
                        ws.Arena.LoadArenaAccounts(onLoadArenaAccountComplete);
                    }
                    else
                    {
                        // A failed join rebuilds the button state. NotEnoughChip opens the
                        // no-money popup; any other code shows a generic join error.
                        this.UpdateFindMatchButton();
                        GlobalManager.popupManager.HideLoading(this, false);
                        if (response.Code == ResponseCode.NotEnoughChip)
                        {
                            GlobalManager.popupManager.ShowPopup(PopupName.NoMoneyPopup, null);
                        }
                        else
                        {
                            Hashtable hash = new Hashtable();
                            hash.Add("title", GlobalManager.languageManager.Get("MESSAGE_POPUP_ERROR_TITLE"));
                            hash.Add("content", GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_CANT_JOIN"));
                            GlobalManager.popupManager.ShowPopup(PopupName.MessagePopup, hash);
                        }
                    }
                };
                ArenaService.JoinArena(arenaId, callback);
            }
            else if (GlobalManager.ArenaManager.FindMatch(arenaId))
            {
                AnalyticsHelper.Instance.TrackArenaFindMatch();
                FindMatchBtn.IsEnable = false;
            }
        }

        private void OnActiveArenaRemoved(object sender, EventArgs e)
        {
            GlobalManager.popupManager.HidePopup(this, false);
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            var language = GlobalManager.languageManager;
            this.CancelBtn.Labels[0].text = language.Get("CANCEL");
            this.FindingMatchLabel.text = language.Get("ARENA_POPUP_FINDING_MATCH");
        }

        /// <summary>
        /// Refreshes every control, returns to the first tab and builds the subtitle key. The
        /// upper-cased arena name key replaces "[X]"; for example, a name key "gold" gives
        /// "ARENA_POPUP_SUB_TITLE_GOLD".
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            AnalyticsHelper.Instance.TrackArenaOpenScreen();
            this.UpdateFindMatchButton();
            this.UpdateFindingMatchComponent();
            this.UpdateClaimRewardButton();
            this.UpdateRewardPanels();
            this.Tabs.Index = 0;
            var ws = GlobalManager.wsManager;
            var variant = ws.Arena.Item.Variant;
            var arenaNameLocaleKey = ws.Arena.GetArenaName(variant);
            this.SubTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_SUB_TITLE_[X]".Replace("[X]",arenaNameLocaleKey.ToUpper()));
        }

        /// <summary>
        /// Shows the jackpot panel only when the account's streak equals the number of prizes. With
        /// 8 prizes, streak 8 shows the jackpot panel; streak 7 or no account shows the reward
        /// list.
        /// </summary>
        private void UpdateRewardPanels()
        {
            var account = GlobalManager.wsManager.Arena.Account;
            var maxPrize = GlobalManager.wsManager.Arena.Item.Prizes.Length;
            if (account != null && account.Streak == maxPrize)
            {
                this.JackpotPanel.Show();
                this.RewardListPanel.Hide();
            }
            else
            {
                this.RewardListPanel.Show();
                this.JackpotPanel.Hide();
            }
        }

        /// <summary>
        /// Picks the label key and enabled state from the arena status and then the account status.
        /// The button is enabled only for Started with no account, or a PLAYING account in Started
        /// or Closed. Any status combination not listed keeps an empty key and stays disabled.
        /// </summary>
        private void UpdateFindMatchButton()
        {
            var arena = GlobalManager.wsManager.Arena.Item;
            var account = GlobalManager.wsManager.Arena.Account;
            Boolean findMatchButtonIsEnable = false;
            Boolean isFindingMatch = GlobalManager.ArenaManager.IsFindingMatch;
            // While a search runs the button is hidden, and UpdateFindingMatchComponent shows
            // Cancel in its place.
            var findMatchButtonActive = !isFindingMatch;
            String findMatchButtonLabel = String.Empty;
            switch (arena.Status)
            {
                case ArenaStatus.Published:
                    findMatchButtonIsEnable = false;
                    findMatchButtonLabel = "ARENA_POPUP_ARENA_PUBLISHED_FIND_MATCH_BUTTON";
                    break;
                case ArenaStatus.Started:
                    if (account == null)
                    {
                        findMatchButtonIsEnable = true;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_STARTED_BUY_TICKED_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.PLAYING)
                    {
                        findMatchButtonIsEnable = true;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_STARTED_PLAYING_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.JACKPOT)
                    {
                        findMatchButtonIsEnable = false;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_STARTED_JACKPOT_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.REFUND)
                    {
                        findMatchButtonIsEnable = false;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_STARTED_REFUND_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.REWARDED)
                    {
                        findMatchButtonIsEnable = false;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_STARTED_REWARDED_FIND_MATCH_BUTTON";
                    }
                    break;
                case ArenaStatus.Closed:
                    if (account == null)
                    {
                        findMatchButtonIsEnable = false;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_CLOSED_BUY_TICKED_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.PLAYING)
                    {
                        findMatchButtonIsEnable = true;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_CLOSED_PLAYING_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.JACKPOT)
                    {
                        findMatchButtonIsEnable = false;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_CLOSED_JACKPOT_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.REFUND)
                    {
                        findMatchButtonIsEnable = false;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_CLOSED_REFUND_FIND_MATCH_BUTTON";
                    }
                    else if (account.Status == ArenaAccountStatus.REWARDED)
                    {
                        findMatchButtonIsEnable = false;
                        findMatchButtonLabel = "ARENA_POPUP_ARENA_CLOSED_REWARDED_FIND_MATCH_BUTTON";
                    }
                    break;
                case ArenaStatus.Ended:
                    findMatchButtonIsEnable = false;
                    findMatchButtonLabel = "ARENA_POPUP_ARENA_ENDED_FIND_MATCH_BUTTON";
                    break;
                default:
                    break;
            }
            FindMatchBtn.IsEnable = findMatchButtonIsEnable && !isFindingMatch;
            FindMatchBtn.gameObject.SetActive(findMatchButtonActive);
            // "[XXX]" in the localized label is replaced by the arena price, so a price of 500
            // shows as 500 in the text.
            FindMatchBtn.Labels[0].text = GlobalManager.languageManager.Get(findMatchButtonLabel).
                                                                        Replace("[XXX]", arena.
                                                                                            Price.ToString());
        }

        /// <summary>
        /// The search indicator and Cancel are visible, and Cancel is enabled, only while
        /// searching. The time text is taken from FindMatchTime so it is correct before the next
        /// timer tick.
        /// </summary>
        private void UpdateFindingMatchComponent()
        {
            var arenaManager = GlobalManager.ArenaManager;
            Boolean isFindingMatch = arenaManager.IsFindingMatch;

            FindingObj.SetActive(isFindingMatch);
            CancelBtn.gameObject.SetActive(isFindingMatch);
            CancelBtn.IsEnable = isFindingMatch;
            CountTimeValue.text = DateTimeUtils.GetMinute(arenaManager.FindMatchTime);
        }

        /// <summary>
        /// The button is visible whenever an arena account exists. It is enabled only when no
        /// search is running and the streak is above 0, so a REFUND account with streak 0 is shown
        /// but disabled. PLAYING shows the retire label and JACKPOT, REFUND and REWARDED each have
        /// a collect label. Any other status keeps an empty key.
        /// </summary>
        private void UpdateClaimRewardButton()
        {
            var account = GlobalManager.wsManager.Arena.Account;
            var isFindingMatch = GlobalManager.ArenaManager.IsFindingMatch;
            Boolean isEnable = !isFindingMatch && account != null && account.Streak > 0;
            Boolean collectRewardButtonActive = account != null;

            CollectRewardBtn.IsEnable = isEnable;
            CollectRewardBtn.gameObject.SetActive(collectRewardButtonActive);
            if ( account != null)
            {
                String label = String.Empty;
                if (account.Status == ArenaAccountStatus.PLAYING)
                {
                    label = "ARENA_POPUP_RETIRE";
                }
                else if (account.Status == ArenaAccountStatus.JACKPOT)
                {
                    label = "ARENA_POPUP_COLLECT_REWARD";
                }
                else if (account.Status == ArenaAccountStatus.REFUND)
                {
                    label = "ARENA_POPUP_COLLECT_REFUND";
                }
                else if (account.Status == ArenaAccountStatus.REWARDED)
                {
                    label = "ARENA_POPUP_COLLECT_REWARDED";
                }
                this.CollectRewardBtn.Labels[0].text = GlobalManager.languageManager.Get(label);
            }
        }

        /// <summary>
        /// Resets the tabs and hides both reward panels. UpdateRewardPanels picks one of them again
        /// on the next OnShow.
        /// </summary>
        protected override void OnHideComplete()
        {
            base.OnHideComplete();
            this.Tabs.Reset();
            this.RewardListPanel.Hide();
            this.JackpotPanel.Hide();
        }
    }
}
