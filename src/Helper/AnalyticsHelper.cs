/*
 * Collects app telemetry through one shared singleton and sends each event to Facebook, Firebase
 * and AppsFlyer. Most public Track methods call TrackEvent. TrackEvent joins a category, an action
 * and an optional label with underscores into one event name, then sends that name to all three
 * services with an optional numeric value. Some methods also send each service's own standard
 * event with its parameters. Chip gains and spends also go through TrackChipSource and
 * TrackChipSink, and screen views go through TrackOpenScreen, which sets the Firebase current
 * screen and logs a Facebook viewed-content event. Facebook is initialised in the constructor;
 * SubmitFirebase and the Firebase user setters stay inactive until Start's dependency check
 * reports Available.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Com.Obdalio.Storage;
using Com.Obdalio.WebService;
namespace Com.Obdalio.Helper {
    public class AnalyticsHelper {
        /// <summary>
        /// Created once, when the class is first used, so the constructor's FB.Init runs once at
        /// that point; callers reach every method through this field.
        /// </summary>
        public static AnalyticsHelper Instance = new AnalyticsHelper();

        public UserProperty UserProperty = new UserProperty();
        /// <summary>
        /// Checked by SubmitFirebase, FirebaseSetUserId and FirebaseSetUserProperty. It stays false
        /// until Start's continuation sees Available, so Firebase calls made before that are
        /// dropped rather than queued.
        /// </summary>
        private bool _isFirebaseReady = false;

        /// <summary>
        /// Starts as UnavailableOther so that nothing reads as Available before the dependency
        /// check has returned; Start overwrites it with the task result.
        /// </summary>
        private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

        /// <summary>
        /// Private, so Instance is the only object. FB.Init is only started here, which is why
        /// SubmitFacebook checks FB.IsInitialized before each log.
        /// </summary>
        private AnalyticsHelper() {
            FB.Init();
        }

        //**** Core

        public void Start() {
            // The check runs asynchronously and the continuation sets the flag later. Events
            // tracked between Start and that moment reach Facebook and AppsFlyer but not Firebase.
            // Calling Start again reruns the check and overwrites both fields.
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = task.Result;
                if (dependencyStatus == Firebase.DependencyStatus.Available) {
                    _isFirebaseReady = true;
                } else {
                    // Firebase Unity SDK is not safe to use here.
                    _isFirebaseReady = false;
                }
            });
        }

        public void Reset() {
        }

        /// <summary>
        /// Shared path for nearly every event: builds one underscore-joined name, then sends it to
        /// all three services. An empty category, action or label is skipped along with its
        /// separator.
        /// </summary>
        private void TrackEvent(string category, string action, string label = "", float ? value = null) {
            // Worked names: ("app","active") gives "app_active"; ("account","login","facebook")
            // gives "account_login_facebook"; ("gift","receive","",500) gives "gift_receive" with
            // value 500. If all three parts are empty the name stays empty.
            string eventName = string.Empty;
            if (!string.IsNullOrEmpty(category)) {
                // The underscore after the category is added only when an action or label follows,
                // so no trailing or doubled separator appears when later parts are empty.
                eventName += category + (!string.IsNullOrEmpty(action) || !string.IsNullOrEmpty(label) ? "_" : string.Empty);
            }
            if (!string.IsNullOrEmpty(action)) {
                // Same rule for the action: it is followed by "_" only when a label comes after
                // it.
                eventName += action + (!string.IsNullOrEmpty(label) ? "_" : string.Empty);

            }
            if (!string.IsNullOrEmpty(label)) {
                eventName += label;
            }

            // Facebook gets the value as its sum value, or null when none was given.
            SubmitFacebook(eventName, value);

            // With a value, Firebase receives it as the standard value parameter and AppsFlyer
            // receives it as a PRICE string; for example a chip count of 500 is sent as "500".
            if (value.HasValue) {
                SubmitFirebase(eventName, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, value.Value));
                SubmitAppsFlyer(eventName, new Dictionary<string, string> { { AFInAppEvents.PRICE, "" + value.Value } });

            } else {
                // Without a value, both services get the bare event name; SubmitAppsFlyer replaces
                // the missing dictionary with an empty one.
                SubmitFirebase(eventName);
                SubmitAppsFlyer(eventName);
            }
        }

        /// <summary>
        /// Logs only once FB.IsInitialized is true; earlier events are dropped for Facebook, and
        /// the other services are unaffected.
        /// </summary>
        private void SubmitFacebook(string name, float ? value = null, Dictionary<string, object> parameters = null) {
            if (FB.IsInitialized) {
                FB.LogAppEvent(name, value, parameters);
            }
        }

        /// <summary>
        /// The params array lets callers pass zero or more parameters; with none, Firebase receives
        /// an empty array.
        /// </summary>
        private void SubmitFirebase(string name, params Firebase.Analytics.Parameter[] parameters) {
            if (_isFirebaseReady) {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(name, parameters);
            }
        }

        /// <summary>
        /// Unlike the other two senders this one has no readiness check, so every AppsFlyer event
        /// is passed straight through.
        /// </summary>
        private void SubmitAppsFlyer(string name, Dictionary<string, string> parameters = null) {
            if (parameters == null) {
                // The null default is replaced so that trackRichEvent always receives a
                // dictionary.
                parameters = new Dictionary<string, string>();
            }

            AppsFlyer.trackRichEvent(name, parameters);
        }

        /// <summary>
        /// Dropped while the Firebase flag is false, so an id set before Start's check has finished
        /// is not applied.
        /// </summary>
        public void FirebaseSetUserId(string id) {
            if (_isFirebaseReady) {
                Firebase.Analytics.FirebaseAnalytics.SetUserId(id);
            }
        }

        /// <summary>
        /// Same readiness rule as FirebaseSetUserId: a property set before the check completes is
        /// dropped.
        /// </summary>
        public void FirebaseSetUserProperty(string name, string value) {
            if (_isFirebaseReady) {
                Firebase.Analytics.FirebaseAnalytics.SetUserProperty(name, value);
            }
        }

        // App

        public void TrackFirstOpen() {
            // Only the key's presence is tested; the stored false value is never read. Because the
            // key is saved before the event is tracked, first_open is sent once for as long as
            // that stored key persists.
            if (!StorageManager.HasKey(StorageKey.FirstOpen)) {
                StorageManager.Save(StorageKey.FirstOpen, false);

                // Firebase
                TrackEvent("app", "first_open");
            }
        }

        /// <summary>
        /// Sends the generic "app_active" event, then Firebase's standard app-open event, then
        /// activates the Facebook app session.
        /// </summary>
        public void TrackActiveEvent() {
            TrackEvent("app", "active");

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventAppOpen);

            // Facebook
            FB.ActivateApp();
        }

        public void TrackInactiveEvent() {
            TrackEvent("app", "inactive");
        }

        // Account

        public void TrackReconnectEvent() {
            TrackEvent("account", "reconnect");
        }

        public void TrackLoginEvent(LoginType loginType) {
            // The label is the enum member name lowercased, so it matches the label sent by
            // TrackRegisterEvent for the same type.
            string label = loginType.ToString().ToLower();

            // Produces "account_login_<type>" on all three services before the standard login
            // events below.
            TrackEvent("account", "login", label);

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventLogin);

            // AppsFlyer
            SubmitAppsFlyer(AFInAppEvents.LOGIN, new Dictionary<string, string> {});
        }

        public void TrackRegisterEvent(LoginType registerType) {
            // The same lowercased label is reused as the registration method for AppsFlyer,
            // Firebase and Facebook.
            string label = registerType.ToString().ToLower();

            // Sends "account_register_<type>", followed by one standard registration event for
            // each service.
            TrackEvent("account", "register", label);

            // AppsFlyer
            SubmitAppsFlyer(AFInAppEvents.COMPLETE_REGISTRATION, new Dictionary<string, string> { { AFInAppEvents.REGSITRATION_METHOD, label } });

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventSignUp, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterSignUpMethod, label));

            // Facebook
            SubmitFacebook(AppEventName.CompletedRegistration.ToString(), null, new Dictionary<string, object> { { AppEventParameterName.RegistrationMethod, label } });
        }

        public void TrackForgetPasswordEvent() {
            TrackEvent("account", "forget_password");
        }

        // BindAccount

        public void TrackOpenBindAccountScreen() {
            TrackEvent("bind_account", "open");

            // Screens with a popup follow this pattern: a "<category>_open" event followed by
            // TrackOpenScreen with the popup's screen name.
            TrackOpenScreen("BindAccountPopup");
        }

        public void TrackBindAccount(string authService) {
            // authService must not be null, because ToLower is called on it before anything is
            // sent; the same holds for the other bind-account methods.
            TrackEvent("bind_account", "bind", authService.ToLower());
        }

        public void TrackUnbindAccount(string authService) {
            TrackEvent("bind_account", "unbind", authService.ToLower());
        }

        public void TrackCompleteBindAccount(string authService) {
            TrackEvent("bind_account", "complete", authService.ToLower());
        }

        public void TrackCancelBindAccount(string authService) {
            TrackEvent("bind_account", "cancel", authService.ToLower());
        }

        // Profile

        public void TrackOpenProfileScreen() {
            TrackEvent("profile", "open");

            TrackOpenScreen("ProfilePopup");
        }

        public void TrackSelectTabProfileScreen(string tabName) {
            // tabName is used as given, without lowercasing; an empty name produces just
            // "profile_select_tab".
            TrackEvent("profile", "select_tab", tabName);
        }

        // In Game Profile
        public void TrackOpenInGameProfileScreen() {
            TrackEvent("profile_ingame", "open");

            TrackOpenScreen("InGameProfile");
        }

        // Leaderboard

        public void TrackOpenLeaderboardScreen() {
            TrackEvent("leaderboard", "open");

            TrackOpenScreen("LeaderboardPopup");
        }

        public void TrackSelectTabLeaderboardScreen(string tabName) {
            TrackEvent("leaderboard", "select_tab", tabName);
        }

        public void TrackSelectNextPageLeaderboardScreen() {
            TrackEvent("leaderboard", "page_next");
        }

        public void TrackSelectPreviousPageLeaderboardScreen() {
            TrackEvent("leaderboard", "page_previous");
        }

        public void TrackSelectMyPositionLeaderboardScreen() {
            TrackEvent("leaderboard", "my_position");
        }

        // More Game

        public void TrackMoreGameScreen() {
            TrackEvent("more_game", "open");

            TrackOpenScreen("MoreGamePopup");
        }

        public void TrackSelectGameMoreGameScreen(string gameName) {
            // gameName is lowercased, and a null name throws before any event is sent.
            TrackEvent("more_game", "select", gameName.ToLower());
        }

        // Tutorial

        public void TrackOpenTutorialScreen() {
            TrackEvent("tutorial", "open");

            TrackOpenScreen("TutorialPopup");

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventTutorialBegin);
        }

        public void TrackTutorialSelectTab(string tabName) {
            // Unlike the profile and leaderboard tab methods, the tutorial tab name is lowercased
            // before use.
            TrackEvent("tutorial", "select_tab", tabName.ToLower());
        }

        public void TrackTutorialViewPage(string pageIndex) {
            // The page index arrives already as a string and becomes the label directly, for
            // example "tutorial_view_page_2".
            TrackEvent("tutorial", "view_page", pageIndex);
        }

        public void TrackCompleteTutorial() {
            // Besides "tutorial_complete", each service also gets its own standard
            // tutorial-completion event.
            TrackEvent("tutorial", "complete");

            // AppsFlyer
            SubmitAppsFlyer(AFInAppEvents.TUTORIAL_COMPLETION);

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventTutorialComplete);

            // Facebook
            SubmitFacebook(AppEventName.CompletedTutorial.ToString());
        }

        // Gift

        public void TrackGiftSendSingle() {
            TrackEvent("gift", "send");
        }

        public void TrackGiftSendAll() {
            TrackEvent("gift", "send_all");
        }

        public void TrackGiftReceive(int chip) {
            // One call sends two generic events: "gift_receive" with the chip count, then
            // "chip_source" from TrackChipSource.
            TrackEvent("gift", "receive", "", chip);

            TrackChipSource("gift", "receive", chip);
        }

        public void TrackBonusReceive(int chip) {
            // Bonus chips are recorded the same way as gifts, both as "bonus_receive" and as a
            // chip source.
            TrackEvent("bonus", "receive", "", chip);

            TrackChipSource("bonus", "receive", chip);
        }

        // Friend

        public void TrackFriendRequestSend() {
            TrackEvent("friend", "request_send");
        }

        public void TrackFriendRequestAccept() {
            TrackEvent("friend", "request_accept");
        }

        public void TrackFriendRequestDeny() {
            TrackEvent("friend", "request_deny");
        }

        public void TrackFriendAdd() {
            TrackEvent("friend", "add");
        }

        public void TrackFriendRemove() {
            TrackEvent("friend", "remove");
        }

        // No Money

        public void TrackOpenNoMoneyScreen() {
            TrackEvent("no_money", "open");

            TrackOpenScreen("NoMoneyPopup");
        }

        public void TrackClickShopButtonNoMoney() {
            TrackEvent("no_money", "select");
        }

        // Rate

        public void TrackOpenRateScreen() {
            TrackEvent("rate", "open");

            TrackOpenScreen("RatingPopup");
        }

        public void TrackRateSelect() {
            TrackEvent("rate", "rate_select");

            // AppsFlyer
            SubmitAppsFlyer(AFInAppEvents.RATE);

            // Facebook
            SubmitFacebook(AppEventName.Rate.ToString());
        }

        public void TrackRateFeedback() {
            TrackEvent("rate", "rate_feedback");
        }

        public void TrackRateDeny() {
            TrackEvent("rate", "rate_deny");
        }

        public void TrackRateCancel() {
            TrackEvent("rate", "rate_cancel");
        }

        // New Version

        public void TrackOpenNewVersionScreen() {
            TrackEvent("new_version", "open");

            TrackOpenScreen("NewVersionPopup");
        }

        public void TrackNewVersionAccept() {
            TrackEvent("new_version", "accept");
        }

        // Challenge

        public void TrackChallengeOpenScreen() {
            TrackEvent("challenge", "open");

            TrackOpenScreen("ChallengePopup");
        }

        public void TrackChallengeAccept(string challengeId) {
            TrackEvent("challenge", "accept", challengeId);
        }

        public void TrackChallengeComplete(string challengeId, int chip) {
            // The challenge id is the label and the chip reward is the value, so a reward produces
            // "challenge_complete_<id>" plus a chip source event.
            TrackEvent("challenge", "complete", challengeId, chip);

            TrackChipSource("challenge", "complete", chip);
        }

        // Required Register

        public void TrackRequiredRegisterOpenScreen() {
            TrackEvent("require_registration", "open");

            TrackOpenScreen("RequiredRegisterPopup");
        }

        public void TrackRequiredRegisterAccept() {
            TrackEvent("require_registration", "accept");
        }

        // News

        public void TrackNewsOpenScreen() {
            TrackEvent("news", "open");

            TrackOpenScreen("NewsPopup");
        }

        public void TrackNewsClickOpenPopup() {
            TrackEvent("news", "open_popup");
        }

        public void TrackNewsClickOpenLink() {
            TrackEvent("news", "open_link");
        }

        // Inbox
        public void TrackInboxOpenScreen() {
            TrackEvent("inbox", "open");

            TrackOpenScreen("InboxPopup");
        }

        public void TrackInboxSelectTab(string tabName) {
            TrackEvent("inbox", "select_tab", tabName);
        }

        // Notification
        public void TrackNotificationShow(string type) {
            TrackEvent("notification", "show", type);
        }

        public void TrackNotificationSelect(string type) {
            TrackEvent("notification", "select", type);
        }

        public void TrackNotificationDismiss(string type) {
            TrackEvent("notification", "dismiss", type);
        }

        // Option
        public void TrackOptionScreenOpen() {
            TrackEvent("option", "open");

            TrackOpenScreen("OptionPopup");
        }

        public void TrackOptionTurnOn(string option) {
            TrackEvent("option", "turn_on", option);
        }

        public void TrackOptionTurnOff(string option) {
            TrackEvent("option", "turn_off", option);
        }

        // InGame

        public void TrackInGameScreenOpen() {
            // Only the event is sent here; the screen view is logged separately by
            // TrackInGameScreen.
            TrackEvent("in_game", "show");
        }

        public void TrackInGameScreen() {
            // Logs only the screen view, with no "in_game" event.
            TrackOpenScreen("InGameScreen");
        }

        // Home
        public void TrackHomeScreenOpen() {
            TrackEvent("home", "show");
        }

        public void TrackHomeScreen() {
            TrackOpenScreen("HomeScreen");
        }

        public void TrackHomeScreenPlayNow(int cost) {
            // The cost is sent only as the event value; no chip sink is recorded for play-now or
            // training.
            TrackEvent("home", "play_now", "", cost);
        }

        public void TrackHomeScreenTraining(int cost) {
            TrackEvent("home", "training", "", cost);
        }

        // Lobby
        public void TrackLobbyScreenOpen() {
            TrackEvent("lobby", "open");

            TrackOpenScreen("LobbyScreen");
        }

        public void TrackLobbyJoin() {
            TrackEvent("lobby", "join");
        }

        // CreateTable
        public void TrackCreateTableScreenOpen() {
            TrackEvent("create_table", "open");

            TrackOpenScreen("CreateTablePopup");
        }

        public void TrackCreateTableJoin() {
            TrackEvent("create_table", "join");
        }

        // Table
        public void TrackTableJoin() {
            TrackEvent("table", "join");
        }

        public void TrackTableLeave() {
            TrackEvent("table", "leave");
        }

        // Disconnect
        public void TrackTableDisconnect() {
            TrackEvent("table", "disconnect");
        }

        public void TrackTableRejoinAuto() {
            TrackEvent("table", "rejoin_auto");
        }

        public void TrackTableRejoinAccept() {
            TrackEvent("table", "rejoin_accept");
        }

        public void TrackTableRejoinDeny() {
            TrackEvent("table", "rejoin_deny");
        }

        public void TrackTableDisconnectResult() {
            TrackEvent("table", "disconnect_result");
        }

        public void TrackTableStart(string variant, string cost, string isPublic, int nPlayer) {
            // One player's share of the table: 4 players give 0.25, 3 give 0.333… and 0 gives 0,
            // which avoids a division by zero.
            double seatShare = (nPlayer != 0) ? (1f / nPlayer) : 0d;
            // Rounded to two places, so 3 players send 0.33. For example
            // ("classic","100","true",3) sends "table_start_classic_100_true" with value 0.33.
            TrackEvent("table", "start", variant + "_" + cost + "_" + isPublic, (float)Math.Round(seatShare, 2));
        }

        public void TrackTableReplay() {
            TrackEvent("table", "replay");
        }

        // Game 
        public void TrackGameStart(int chip) {
            // The start of a game counts as spending chips and the end counts as earning them, so
            // both also feed the chip sink and source events.
            TrackEvent("game", "start", "", chip);

            TrackChipSink("game", "start", chip);
        }

        public void TrackGameEnd(int chip) {
            TrackEvent("game", "end", "", chip);

            TrackChipSource("game", "end", chip);
        }

        public void TrackGameQuit() {
            TrackEvent("game", "quit");
        }

        public void TrackGameInvitationPlayAgainst() {
            TrackEvent("game_invitation", "play_against");
        }

        public void TrackGameInvitationPlayWith() {
            TrackEvent("game_invitation", "play_with");
        }

        public void TrackGameInvitationInGame() {
            TrackEvent("game_invitation", "ingame");
        }

        public void TrackGameInvitationAccept() {
            TrackEvent("game_invitation", "accept");
        }

        public void TrackGameInvitationDeny() {
            TrackEvent("game_invitation", "deny");
        }

        // Chat
        public void TrackChatScreenOpen() {
            TrackEvent("chat", "open");

            TrackOpenScreen("ChatPopup");
        }

        public void TrackChatPrivateMessage() {
            TrackEvent("chat", "private_message");
        }

        public void TrackChatPublicMessage() {
            TrackEvent("chat", "public_message");
        }

        public void TrackChatSelectEmoticon() {
            TrackEvent("chat", "select_emoticon");
        }

        public void TrackChatOfferStart() {
            TrackEvent("chat", "offer_start");
        }

        public void TrackChatOfferComplete(int itemId) {
            // The numeric item id is turned into a string label, for example 12 gives
            // "chat_offer_complete_12".
            TrackEvent("chat", "offer_complete", "" + itemId);
        }

        public void TrackChatInGameScreenOpen() {
            TrackEvent("chat_ingame", "open");

            TrackOpenScreen("ChatInGameScreen");
        }

        public void TrackChatInGameSelectMessage() {
            TrackEvent("chat_ingame", "select_message");
        }

        public void TrackChatInGameSelectEmoticon() {
            TrackEvent("chat_ingame", "select_emoticon");
        }

        // Totem

        public void TrackTotemCheck(string provider) {
            TrackEvent("totem", "check", provider);
        }

        public void TrackTotemAvailable(string provider) {
            TrackEvent("totem", "available", provider);
        }

        public void TrackTotemOpen() {
            TrackEvent("totem", "open");

            TrackOpenScreen("TotemPopup");
        }

        public void TrackTotemStart() {
            TrackEvent("totem", "start");
        }

        public void TrackTotemComplete(int chip) {
            // Totem rewards are sent with an empty label, so the event is "totem_complete" with
            // the chip value, plus a chip source event.
            TrackEvent("totem", "complete", "", chip);

            TrackChipSource("totem", "complete", chip);
        }

        public void TrackAdsView(string provider) {
            TrackEvent("ads", "view", provider);
        }

        public void TrackAdsComplete() {
            TrackEvent("ads", "complete");
        }

        // Wheel

        public void TrackWheelAvailable() {
            TrackEvent("wheel", "available");
        }

        public void TrackWheelNotAvailable() {
            TrackEvent("wheel", "not_available");
        }

        public void TrackWheelStart() {
            TrackEvent("wheel", "start");
        }

        public void TrackWheelComplete(int chip) {
            TrackEvent("wheel", "complete", "", chip);

            TrackChipSource("wheel", "complete", chip);
        }

        public void TrackWheelRelaunch(int chip) {
            // Relaunching the wheel costs chips, so it feeds the sink, while a completed spin
            // feeds the source.
            TrackEvent("wheel", "relaunch", "", chip);

            TrackChipSink("wheel", "relaunch", chip);
        }

        // Shop

        public void TrackShopScreenOpen() {
            TrackEvent("shop", "open");

            TrackOpenScreen("ShopPopup");
        }

        public void TrackShopSelectItem(string itemId, float price, string currency) {
            // The label uses itemId as given, with no prefix removal, so any dots remain in the
            // event name.
            TrackEvent("shop", "select_item", "" + itemId);

            // AppsFlyer
            var eventValues = new Dictionary<string, string> {
                { AFInAppEvents.PRICE, price.ToString() },
                { AFInAppEvents.CONTENT_TYPE, "chip" },
                { AFInAppEvents.CONTENT_ID, itemId },
                { AFInAppEvents.QUANTITY, "1" },
                { AFInAppEvents.CURRENCY, currency }
            };
            // AppsFlyer's checkout event carries price, content type, item id, a quantity of 1 and
            // the currency.
            SubmitAppsFlyer(AFInAppEvents.INIT_CHECKOUT, eventValues);

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventBeginCheckout, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, price), new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterCurrency, currency));

            // Facebook
            SubmitFacebook(AppEventName.InitiatedCheckout.ToString(), price);
        }

        public void TrackShopComplete(string itemId, float price, string currency) {
            // The prefix removals must run before the dots are replaced. Once the dots become "_",
            // the prefixes would no longer match. For example, "com.obdalio.chip.pack1" becomes
            // "chip_pack1". An id with neither prefix only has its dots replaced.
            itemId = itemId.Replace("com.melritor.", string.Empty).Replace("com.obdalio.", string.Empty).Replace('.', '_');

            // The label uses the shortened id, so it contains no dots.
            TrackEvent("shop", "complete", "" + itemId);

            // AppsFlyer
            var eventValue = new Dictionary<string, string> {
                { AFInAppEvents.PRICE, price.ToString() },
                { AFInAppEvents.CONTENT_TYPE, "chip" },
                { AFInAppEvents.CONTENT_ID, itemId },
                { AFInAppEvents.QUANTITY, "1" },
                { AFInAppEvents.CURRENCY, currency },
                { AFInAppEvents.REVENUE, price.ToString() },
            };
            // Price is sent twice, as PRICE and as REVENUE, with the same value.
            SubmitAppsFlyer(AFInAppEvents.PURCHASE, eventValue);

            // Facebook
            FB.LogPurchase(price, currency, new Dictionary<string, object>() {
                { AppEventParameterName.ContentID, itemId },
                { AppEventParameterName.ContentType, "chip" }
            });
        }

        public void TrackShopReceiveChip(int chip) {
            // Chips received from the shop are recorded as "shop_receive_chip" and as a chip
            // source.
            TrackEvent("shop", "receive_chip", "", chip);

            TrackChipSource("shop", "receive_chip", chip);
        }

        // Avatar
        public void TrackAvatarOpenScreen() {
            TrackEvent("avatar", "open");

            TrackOpenScreen("AvatarPopup");
        }

        public void TrackAvatarSelectGender() {
            // The gender, category and page avatar methods each send the same Firebase
            // view-item-list event with item category "avatar".
            TrackEvent("avatar", "select_gender");

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventViewItemList, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemCategory, "avatar"));
        }

        public void TrackAvatarSelectCategory() {
            TrackEvent("avatar", "select_category");

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventViewItemList, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemCategory, "avatar"));

        }

        public void TrackAvatarViewPage() {
            TrackEvent("avatar", "view_page");

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventViewItemList, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemCategory, "avatar"));
        }

        public void TrackAvatarAddItem() {
            TrackEvent("avatar", "add_item");
        }

        public void TrackAvatarRemoveItem() {
            TrackEvent("avatar", "remove_item");
        }

        public void TrackAvatarOpenCart() {
            TrackEvent("avatar", "open_cart");
        }

        public void TrackAvatarPayment(int chip) {
            // Avatar payments spend chips, so they also feed the chip sink.
            TrackEvent("avatar", "payment", "", chip);

            TrackChipSink("avatar", "payment", chip);
        }

        // Surprise
        public void TrackSurpriseOpenScreen() {
            TrackEvent("surprise", "open");

            TrackOpenScreen("SurprisePopup");
        }

        public void TrackSurpriseSelectTab(string tabName) {
            // The tab name is used as given in the label; the Firebase list-view event only
            // records the category "surprise".
            TrackEvent("surprise", "select_tab", tabName);

            // Firebase
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventViewItemList, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemCategory, "surprise"));
        }

        public void TrackSurpriseSend(int chip) {
            // Both send variants are chip spends; only the action name differs between send and
            // send_all.
            TrackEvent("surprise", "send", "", chip);

            TrackChipSink("surprise", "send", chip);
        }

        public void TrackSurpriseSendAll(int chip) {
            TrackEvent("surprise", "send_all", "", chip);

            TrackChipSink("surprise", "send_all", chip);
        }

        // MTT

        public void TrackArenaOpenScreen() {
            TrackEvent("arena", "open");

            TrackOpenScreen("ArenaPopup");
        }

        public void TrackArenaEnroll(int chip) {
            // Enrolling in the arena spends the given chips and also feeds the chip sink.
            TrackEvent("arena", "enroll", "", chip);

            TrackChipSink("arena", "enroll", chip);
        }

        public void TrackArenaFindMatch() {
            TrackEvent("arena", "find_match");
        }

        public void TrackArenaWarning() {
            TrackEvent("arena", "warning");
        }

        public void TrackArenaReceiveBonus(int rank, int chip) {
            // The rank becomes the label, for example rank 3 with 200 chips gives
            // "arena_receive_bonus_3" with value 200.
            TrackEvent("arena", "receive_bonus", "" + rank, chip);

            TrackChipSource("arena", "receive_bonus", chip);
        }

        //Promotion
        public void TrackPromotionOpenScreen() {
            TrackEvent("promotion", "open");

            TrackOpenScreen("PromotionPopup");
        }

        public void TrackPromotionViewItem(int id, string name) {
            // Only the numeric id is used, as the label, for example "promotion_view_item_7".
            TrackEvent("promotion", "view_item", "" + id);
        }

        public void TrackPromotionCheckoutStart(int id, string name) {
            TrackEvent("promotion", "checkout_start", "" + id);
        }

        public void TrackPromotionCheckoutComplete(int promotionId) {
            TrackEvent("promotion", "checkout_complete", "" + promotionId);
        }

        // Invitation

        public void TrackFacebookInvitationSend() {
            // The label is fixed to "facebook", so the event is always "invitation_send_facebook";
            // AppsFlyer also gets its invite event.
            TrackEvent("invitation", "send", "facebook");

            // AppsFlyer
            SubmitAppsFlyer(AFInAppEvents.INVITE);
        }

        // Chip
        private void TrackChipSink(string category, string eventName, int chip) {
            // Sends a generic "chip_sink" event with the chip count as its value. The category and
            // event name go to AppsFlyer as content type and id, and to Firebase as item name
            // "<category>_<eventName>"; for example ("arena","enroll",500) gives "arena_enroll"
            // with value 500.
            TrackEvent("chip", "sink", "", chip);

            // AppsFlyer
            SubmitAppsFlyer(AFInAppEvents.SPENT_CREDITS, new Dictionary<string, string> {
                { AFInAppEvents.PRICE, "" + chip },
                { AFInAppEvents.CONTENT_TYPE, category },
                { AFInAppEvents.CONTENT_ID, eventName },
            });

            // Firebase 
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventSpendVirtualCurrency, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterItemName, category + "_" + eventName), new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterVirtualCurrencyName, "chip"), new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, chip));

            //Facebook
            SubmitFacebook(AppEventName.SpentCredits.ToString(), chip);
        }

        private void TrackChipSource(string category, string eventName, int chip) {
            // Sends a generic "chip_source" event with the chip count, then Firebase's
            // earn-virtual-currency event with currency name "chip" and the same value.
            TrackEvent("chip", "source", "", chip);

            // Firebase 
            SubmitFirebase(Firebase.Analytics.FirebaseAnalytics.EventEarnVirtualCurrency, new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterVirtualCurrencyName, "chip"), new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterValue, chip));
        }


        //**** Track Screen

        public void TrackOpenScreen(string screenName) {
            // Firebase
            Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen(screenName, screenName);

            // Facebook
            SubmitFacebook(AppEventName.ViewedContent.ToString(), null, new Dictionary<string, object>() {
                    { AppEventParameterName.ContentID, screenName },
                    { AppEventParameterName.ContentType, "screen" }
                });
        }
    }
}
