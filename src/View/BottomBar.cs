/*
 * Runs the main screen's bottom bar: a row of buttons that open popups or log out, each paired
 * with a badge counter. Show recounts every badge, may queue the tutorial, starts the wheel timer,
 * slides the bar in and subscribes to events. Hide unsubscribes, stops the timer and slides the
 * bar out, deactivating it when the tween ends. While the bar is shown, web-service, invitation,
 * chat and model events recompute the matching badge. The wheel timer and the bonus status handler
 * form a loop: the timer requests bonus 1, and the reply either marks the wheel available or
 * restarts the timer with the time remaining.
 */
using System;
using System.Collections;
using UnityEngine;
using Com.Obdalio.Data;
using UnityEngine.UI;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.Smartfox.Chat;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Challenge;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.WebService.Bonus;
using Com.Obdalio.WebService.Gift;
using Com.Obdalio.WebService.Friend;
using Com.Obdalio.WebService.Mail;
using Com.Obdalio.Helper;
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.WebService.Refund;

namespace Com.Obdalio.View
{
	public class BottomBar : BaseView
	{
		/// <summary>
		/// First wait of the wheel timer after each Show. Once a bonus reply arrives,
		/// OnBonusStatusHandler restarts the timer with the bonus's remaining time instead.
		/// </summary>
		private const float DELAY_TO_CHECK_POPUP = 1.0f;
		
		/// <summary>
		/// Only the local Y of ShowPosition and HidePosition is used, as the tween target for
		/// _root; X is left as it is.
		/// </summary>
		public RectTransform ShowPosition;
		public RectTransform HidePosition;

		[SerializeField]
		private RectTransform _root;

		[SerializeField]
		private EnhancedButton _chatButton;
		
		[SerializeField]
		private MessageCount _chatCount;
		
		[SerializeField]
		private Text _chatLabel;
		
		[SerializeField]
		private EnhancedButton _inboxButton;
		
		[SerializeField]
		private MessageCount _inboxCount;
		[SerializeField]
		private MessageCount _arenaCount;
		
		[SerializeField]
		private Text _inboxLabel;
		
		[SerializeField]
		private EnhancedButton _optionButton;
		
		[SerializeField]
		private EnhancedButton _tutorialButton;

		[SerializeField]
		private EnhancedButton _wheelButton;
		
		[SerializeField]
		private MessageCount _wheelCount;
		
		[SerializeField]
		private EnhancedButton _totemButton;
		
		[SerializeField]
		private MessageCount _totemCount;
		
		[SerializeField]
		private EnhancedButton _reportButton;
		
		[SerializeField]
		private EnhancedButton _leaderboardButton;
		
		[SerializeField]
		private EnhancedButton _moreGameButton;
		
		[SerializeField]
		private EnhancedButton _dailyChallengeButton;
		
		[SerializeField]
		private MessageCount _dailyChallengeCount;
		
		[SerializeField]
		private EnhancedButton _quitButton;

		[SerializeField]
		private EnhancedButton _arenaButton;

		[SerializeField]
		private SmallPanelGroup _smallPanelGroup;
		
		/// <summary>
		/// Created in OnInit with OnCompleteWheelTimerHandler as its callback, and stopped in Hide
		/// and OnDestroy.
		/// </summary>
		private TimerManager.Timer _wheelTimer;
		
		private bool _isShowInbox;

		private static bool _isTutorialQueued = false;
		
		/// <summary>
		/// Relabels the chat and inbox texts from language keys after the base class has handled
		/// its own language change.
		/// </summary>
		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();
			
			_chatLabel.text = GlobalManager.languageManager.Get("INTRO_CHAT");
			_inboxLabel.text = GlobalManager.languageManager.Get("TOP_BAR_MESSAGE_LABEL");
		}
		
		protected override void OnInit()
		{
			base.OnInit();
			
			// The timer must exist before the Hide call below, because Hide calls
			// _wheelTimer.StopTimer and would fail on a null timer.
			_wheelTimer = new TimerManager.Timer(DELAY_TO_CHECK_POPUP, 1, OnCompleteWheelTimerHandler);
			
			// A zero-length tween moves the bar to the hidden position at once, and its completion
			// deactivates _root, so the bar starts out hidden.
			Hide(true);
		}
		
		/// <summary>
		/// Every subscription added here has a matching removal in OnRemoveEvent; adding one
		/// without the other leaves a handler attached after Hide. Many inbox sources share
		/// OnUpdateMessageHandler, which recounts the whole badge, so the order and number of these
		/// events do not matter.
		/// </summary>
		protected override void OnAddEvent()
		{
			base.OnAddEvent();
			
			GlobalManager.wsManager.Bonus.BonusStatusHandler += OnBonusStatusHandler;
			GlobalManager.wsManager.Friend.FriendRequestHandler += OnUpdateMessageHandler;
			GlobalManager.wsManager.Friend.AddFriendHandler += OnUpdateMessageHandler;
			GlobalManager.wsManager.Friend.RemoveFriendHandler += OnUpdateMessageHandler;
			GlobalManager.wsManager.Gift.GiftRequestHandler += OnUpdateMessageHandler;
			GlobalManager.wsManager.Gift.GiftSendHandler += OnUpdateMessageHandler;
			GlobalManager.wsManager.Message.MessageUpdateHandler += OnUpdateMessageHandler;
			WSManager.Instance.News.PublishNewsHandler += OnUpdateMessageHandler;
			WSManager.Instance.News.UnpublishNewsHandler += OnUpdateMessageHandler;
			WSManager.Instance.News.ReadNewsCompleteHandler += OnUpdateMessageHandler;
			WSManager.Instance.News.LoadNewsCompleteHandler += OnUpdateMessageHandler;
			
			GlobalManager.InvitationManager.InvitationReceivedHandler += OnUpdateMessageHandler;
			GlobalManager.InvitationManager.InvitationAnswerHandler += OnUpdateMessageHandler;
			GlobalManager.InvitationManager.InvitationOutDateHandler += OnUpdateMessageHandler;

			GlobalManager.wsManager.Refund.AcceptRefundCompleteHandler += OnUpdateMessageHandler;
			WSManager.Instance.Refund.LoadRefundCompleteHandler += OnUpdateMessageHandler;
			
			Model.Instance.TotemStatusChangedHandler += OnTotemStatusHandler;
			GlobalManager.wsManager.Challenge.LoadChallengeHandler += OnUpdateChallengeHandler;
			GlobalManager.wsManager.Challenge.CompleteChallengeHandler += OnUpdateChallengeHandler;
			GlobalManager.wsManager.Challenge.ReceiveChallengeHandler += OnUpdateChallengeHandler;

			GlobalManager.chatManager.WaitingChatUsersChangeHandler += OnWaitingChatUsersChangeHandler;
			
			GlobalManager.smartfoxManager.ReconnectedHandler += OnReconnectSmartfox;
			
			_chatButton.ClickHandler += OnClickChatButtonHandler;
			_inboxButton.ClickHandler += OnClickInboxItemButton;
			_optionButton.ClickHandler += OnClickOptionHandler;
			_tutorialButton.ClickHandler += OnClickTutorialHandler;
			_wheelButton.ClickHandler += OnClickWheelHandler;
			_totemButton.ClickHandler += OnClickTotemHandler;
			_reportButton.ClickHandler += OnClickReportButtonHandler;
			_leaderboardButton.ClickHandler += OnClickLeaderboardHandler;
			_arenaButton.ClickHandler += OnClickArenaHandler;
			_moreGameButton.ClickHandler += OnClickMoreGameHandler;
			_dailyChallengeButton.ClickHandler += OnClickDailyChallengeGameHandler;
			_quitButton.ClickHandler += OnClickQuitButtonHandler;
		}

		/// <summary>
		/// Every click handler in this class except the tutorial one checks HasInternet first. When
		/// it is false, the handler shows NoConnectionPopup and returns before HideAllPanel, so
		/// open panels stay open.
		/// </summary>
		private void OnClickArenaHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			PopupManager.Instance.ShowPopup(PopupName.ArenaSelectModePopup);
			HideAllPanel();
		}

		/// <summary>
		/// Mirrors OnAddEvent one for one, so that no event reaches this bar while it is hidden.
		/// </summary>
		protected override void OnRemoveEvent()
		{
			base.OnRemoveEvent();
			
			GlobalManager.wsManager.Bonus.BonusStatusHandler -= OnBonusStatusHandler;
			GlobalManager.wsManager.Friend.FriendRequestHandler -= OnUpdateMessageHandler;
			GlobalManager.wsManager.Friend.AddFriendHandler -= OnUpdateMessageHandler;
			GlobalManager.wsManager.Friend.RemoveFriendHandler -= OnUpdateMessageHandler;
			GlobalManager.wsManager.Gift.GiftRequestHandler -= OnUpdateMessageHandler;
			GlobalManager.wsManager.Gift.GiftSendHandler -= OnUpdateMessageHandler;
			GlobalManager.wsManager.Message.MessageUpdateHandler -= OnUpdateMessageHandler;
			WSManager.Instance.News.PublishNewsHandler -= OnUpdateMessageHandler;
			WSManager.Instance.News.UnpublishNewsHandler -= OnUpdateMessageHandler;
			WSManager.Instance.News.ReadNewsCompleteHandler -= OnUpdateMessageHandler;
			WSManager.Instance.News.LoadNewsCompleteHandler -= OnUpdateMessageHandler;
			
			GlobalManager.InvitationManager.InvitationReceivedHandler -= OnUpdateMessageHandler;
			GlobalManager.InvitationManager.InvitationAnswerHandler -= OnUpdateMessageHandler;
			GlobalManager.InvitationManager.InvitationOutDateHandler -= OnUpdateMessageHandler;

			GlobalManager.wsManager.Refund.AcceptRefundCompleteHandler -= OnUpdateMessageHandler;
			WSManager.Instance.Refund.LoadRefundCompleteHandler -= OnUpdateMessageHandler;
			
			Model.Instance.TotemStatusChangedHandler -= OnTotemStatusHandler;
			GlobalManager.wsManager.Challenge.LoadChallengeHandler -= OnUpdateChallengeHandler;
			GlobalManager.wsManager.Challenge.CompleteChallengeHandler -= OnUpdateChallengeHandler;
			GlobalManager.wsManager.Challenge.ReceiveChallengeHandler -= OnUpdateChallengeHandler;

			GlobalManager.chatManager.WaitingChatUsersChangeHandler -= OnWaitingChatUsersChangeHandler;
			
			GlobalManager.smartfoxManager.ReconnectedHandler -= OnReconnectSmartfox;
			
			_chatButton.ClickHandler -= OnClickChatButtonHandler;
			_inboxButton.ClickHandler -= OnClickInboxItemButton;
			_optionButton.ClickHandler -= OnClickOptionHandler;
			_tutorialButton.ClickHandler -= OnClickTutorialHandler;
			_wheelButton.ClickHandler -= OnClickWheelHandler;
			_totemButton.ClickHandler -= OnClickTotemHandler;
			_reportButton.ClickHandler -= OnClickReportButtonHandler;
			_leaderboardButton.ClickHandler -= OnClickLeaderboardHandler;
			_arenaButton.ClickHandler -= OnClickArenaHandler;
			_moreGameButton.ClickHandler -= OnClickMoreGameHandler;
			_dailyChallengeButton.ClickHandler -= OnClickDailyChallengeGameHandler;
			_quitButton.ClickHandler -= OnClickQuitButtonHandler;
		}
		
		/// <summary>
		/// After a reconnection, the inbox badge is rebuilt from the managers' current counts.
		/// </summary>
		private void OnReconnectSmartfox(object sender, EventArgs e)
		{
			UpdateInboxCount();
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();

			// _wheelTimer is assigned only in OnInit, so it can still be null if the object is
			// destroyed before initialisation.
			if (_wheelTimer != null)
			{
				_wheelTimer.StopTimer();
			}
		}
		
		/// <summary>
		/// Badges are recounted here because events that fire while the bar is hidden are not
		/// received; AddEvent at the end keeps them current from then on.
		/// </summary>
		public void Show()
		{
			UpdateChallenge();
			UpdateInboxCount();
			
			UpdateMessageCounter();
			UpdateTotemCounter();

			// _isTutorialQueued is static, so the tutorial is queued at most once per process, and only
			// when the session reports an OnlineTime of zero. Later Show calls, even after logout
			// and login, skip it.
			if (!_isTutorialQueued && GlobalManager.wsManager.Session.UserOnlineInfo != null
								&& GlobalManager.wsManager.Session.UserOnlineInfo.OnlineTime == 0)
			{
				_isTutorialQueued = true;
				GlobalManager.popupManager.AddPopupToShow(PopupName.TutorialPopup);
			}

			// Resetting before starting means any wait left over from an earlier timer run is
			// dropped, and the first bonus check comes DELAY_TO_CHECK_POPUP after this Show.
			_wheelTimer.ResetTimer();
			_wheelTimer.StartTimer(DELAY_TO_CHECK_POPUP);
			
			// _root must be active before the tween starts, since Hide leaves it deactivated; the
			// slide-in then waits 0.5 and runs for 0.5.
			_root.gameObject.SetActive(true);
			
			TweenView.MoveY(_root, ShowPosition.localPosition.y, .5f, true)
				.SetDelay(.5f)
				.Start();
			
			AddEvent();
		}

		/// <summary>
		/// Events are removed and the timer is stopped first, so no badge update or bonus load runs
		/// while the bar leaves. With immediately set, the tween lasts 0, so the bar jumps to the
		/// hidden position.
		/// </summary>
		public void Hide(bool immediately = false)
		{
			RemoveEvent();
			
			_wheelTimer.StopTimer();
			
			TweenView.MoveY(_root, HidePosition.localPosition.y, immediately ? 0f : .5f, true)
				.SetOnComplete((TweenItem tween) =>
				{
					// Deactivation waits for the tween to complete, so _root stays visible during
					// the slide-out.
					_root.gameObject.SetActive(false);
				})
				.Start();
		}

		private void HideAllPanel()
		{
			_smallPanelGroup.HideAll();
		}
		
		/// <summary>
		/// The button is enabled only when at least one challenge item exists. The badge shows
		/// NumberChallenge, which is read separately from that list.
		/// </summary>
		private void UpdateChallenge()
		{
			_dailyChallengeButton.IsEnable = GlobalManager.wsManager.Challenge.GameChallengeItems.Count > 0;
			_dailyChallengeCount.NumberCount = GlobalManager.wsManager.Challenge.NumberChallenge;
		}
		
		private void OnClickChatButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			
			// With 3 waiting users, Random.Range(0, 3) picks index 0, 1 or 2, because its int
			// upper bound is exclusive. With none waiting, the chat popup opens without a user.
			int chatUserCounter = GlobalManager.chatManager.WaitingChatUsers.Count;
			if (chatUserCounter > 0)
			{
				GlobalManager.popupManager.ShowPopup(PopupName.ChatPopup, GlobalManager.chatManager.WaitingChatUsers[UnityEngine.Random.Range(0, chatUserCounter)]);
			}
			else
			{
				GlobalManager.popupManager.ShowPopup(PopupName.ChatPopup);
			}
			
			HideAllPanel();
		}

		private void OnClickInboxItemButton(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}

			GlobalManager.popupManager.ShowPopup(PopupName.InboxPopup);
			HideAllPanel();
		}
		
		private void OnClickTutorialHandler(object sender, EventArgs e)
		{
			GlobalManager.popupManager.ShowPopup(PopupName.TutorialPopup);
			HideAllPanel();
		}
		
		private void OnClickLeaderboardHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}

			GlobalManager.popupManager.ShowPopup(PopupName.LeaderboardPopup);
			
			HideAllPanel();
		}

		private void OnClickMoreGameHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			
			GlobalManager.popupManager.ShowPopup(PopupName.MoreGamePopup);
			
			HideAllPanel();
		}
		
		private void OnClickDailyChallengeGameHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			GlobalManager.popupManager.ShowPopup(PopupName.DailyChallengePopup);
			
			HideAllPanel();
		}
		
		private void OnClickQuitButtonHandler(object sender, EnhancedButton.PointerEventDataEventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			GlobalManager.controller.Logout();
			
			HideAllPanel();
		}

		private void OnClickReportButtonHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			GlobalManager.popupManager.ShowPopup(PopupName.ReportPopup);
			
			HideAllPanel();
		}
		
		private void OnClickWheelHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			
			// DailyBonusPopup opens only when the table status is Normal; in any other status the
			// click only hides the panels.
			if (GlobalManager.TableManager.Status == TableStatus.Normal)
			{
				GlobalManager.popupManager.ShowPopup(PopupName.DailyBonusPopup);
			}
			
			HideAllPanel();
		}

		private void OnClickOptionHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			GlobalManager.popupManager.ShowPopup(PopupName.OptionPopup);
			
			HideAllPanel();
		}
		
		private void OnClickTotemHandler(object sender, EventArgs e)
		{
			if (!GlobalManager.smartfoxManager.HasInternet)
			{
				PopupManager.Instance.ShowPopup(PopupName.NoConnectionPopup);
				return;
			}
			
			// The popup receives a Hashtable whose "callback" key holds an Action bound to the
			// TotemHelper instance current at click time.
			GlobalManager.popupManager.ShowPopup(PopupName.TotemMainPopup, new Hashtable{ { "callback", new Action(TotemHelper.Instance.Show) } });
			
			HideAllPanel();
		}
		
		private void OnUpdateChallengeHandler(object sender, EventArgs e)
		{
			UpdateChallenge();
		}
		
		/// <summary>
		/// Only item id 1 is handled, the same id that OnCompleteWheelTimerHandler requests. If
		/// GetBonus(1) returns null, nothing changes and the timer is not restarted.
		/// </summary>
		private void OnBonusStatusHandler(object sender, BonusManager.BonusEventArgs e)
		{
			if (e.ItemId == 1)
			{
				Bonus wheelBonus = GlobalManager.wsManager.Bonus.GetBonus(1);
				if (wheelBonus != null)
				{
					// A remaining time of 0 means the wheel is ready: the timer is reset without
					// being started, so polling stops and DailyBonusPopup is queued with a badge
					// of 1.
					if (wheelBonus.RemainTime == 0)
					{
						_wheelTimer.ResetTimer();

						GlobalManager.popupManager.AddPopupToShow(PopupName.DailyBonusPopup);
						_wheelCount.NumberCount = 1;
						AnalyticsHelper.Instance.TrackWheelAvailable();
					}
					else
					{
						// Otherwise the next check waits the full remaining time; for example,
						// with RemainTime 3600 the timer completes after that wait and calls
						// LoadBonus(1) again. Meanwhile the badge is cleared.
						_wheelTimer.ResetTimer();
						_wheelTimer.StartTimer(wheelBonus.RemainTime);

						_wheelCount.NumberCount = 0;
						AnalyticsHelper.Instance.TrackWheelNotAvailable();
					}
				}
			}
		}
		
		private void OnUpdateMessageHandler(object sender, EventArgs e)
		{
			UpdateInboxCount();
		}
		
		/// <summary>
		/// Refunds and gifts each add at most 1, however many there are, while friend requests,
		/// messages, invitations and unread news add their full counts. Example: TotalRefund 2
		/// gives 1, CanAcceptGift true gives 1, plus 3 requests, 2 messages, 0 invitations and 1
		/// unread news: 1+1+3+2+0+1 = 8.
		/// </summary>
		private void UpdateInboxCount()
		{
			WSManager wsManager = GlobalManager.wsManager;
			GiftManager gift = GlobalManager.wsManager.Gift;
			bool hasGift = gift.CanAcceptGift || gift.CanSendGift;
			int eventCounted = (wsManager.Refund.TotalRefund > 0 ? 1 : 0)
								+ (hasGift ? 1 : 0)
								+ wsManager.Friend.RequestsCount
								+ wsManager.Message.Messages.Count + GlobalManager.InvitationManager.Invitations.Count
								+ wsManager.News.NumOfUnreadNews;
			_inboxCount.NumberCount = eventCounted;
		}

		/// <summary>
		/// Applies the same rule as UpdateTotemCounter, so a change to one must be repeated in the
		/// other. The button is enabled with a badge of 1 only when the status is Available; any
		/// other status disables it and clears the badge.
		/// </summary>
		private void OnTotemStatusHandler(object sender, EventArgs e)
		{
			TotemStatus status = Model.Instance.Totem;
			if (status == TotemStatus.Available)
			{
				_totemButton.IsEnable = true;
				_totemCount.NumberCount = 1;
			}
			else
			{
				_totemButton.IsEnable = false;
				_totemCount.NumberCount = 0;
			}
		}
		
		/// <summary>
		/// Closes the wheel loop: the bonus-1 request's reply comes back through BonusStatusHandler
		/// to OnBonusStatusHandler, which decides whether to start this timer again.
		/// </summary>
		private void OnCompleteWheelTimerHandler(TimerManager.Timer timer)
		{
			GlobalManager.wsManager.Bonus.LoadBonus(1);
		}
		
		private void OnWaitingChatUsersChangeHandler(object sender, ChatManager.ChatUserEventArgs e)
		{
			UpdateMessageCounter();
		}

		private void OnLeaveTable(object sender, EventArgs e)
		{
			UpdateMessageCounter();
		}
		
		/// <summary>
		/// The badge equals the number of waiting chat users, the same list the chat button picks
		/// from.
		/// </summary>
		private void UpdateMessageCounter()
		{
			_chatCount.NumberCount = GlobalManager.chatManager.WaitingChatUsers.Count;
		}

		/// <summary>
		/// Called from Show, because totem status changes are received only while the bar's events
		/// are attached.
		/// </summary>
		private void UpdateTotemCounter()
		{
			if (Model.Instance.Totem == TotemStatus.Available)
			{
				_totemButton.IsEnable = true;
				_totemCount.NumberCount = 1;
			}
			else
			{
				_totemButton.IsEnable = false;
				_totemCount.NumberCount = 0;
			}
		}
	}
}
