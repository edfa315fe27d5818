/*
 * Runs the client side of the web service. One shared instance owns a manager for each part of the
 * player's data. LoginAsGuest or LoginByToken ends in OnLoginResponse, which fills those managers
 * and raises LoginCompleteHandler, and the controller then calls Ready to start each part's load.
 * Every request goes through Send, which adds the held Token, issues a GET, and hands the callback
 * a Response built by Read, or ConnectionFailed when the request did not succeed.
 */
using System;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Networking;
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.Net;
using Com.Obdalio.Smartfox.Parameter;
using Com.Obdalio.Storage;
using Com.Obdalio.WebService.Account;
using Com.Obdalio.WebService.Arena;
using Com.Obdalio.WebService.Bonus;
using Com.Obdalio.WebService.Challenge;
using Com.Obdalio.WebService.Config;
using Com.Obdalio.WebService.Credit;
using Com.Obdalio.WebService.Friend;
using Com.Obdalio.WebService.Gift;
using Com.Obdalio.WebService.Mail;
using Com.Obdalio.WebService.News;
using Com.Obdalio.WebService.Refund;
using Com.Obdalio.WebService.Session;
using Com.Obdalio.WebService.Surprise;

namespace Com.Obdalio.WebService
{
	/// <summary>
	/// The web service: the player's login (as a guest or with the stored token) and the parts of
	/// the player's data, each with its own manager.
	/// </summary>
	public class WSManager
	{
		/// <summary>
		/// The instance is created once, and the private constructor keeps it the only one. The
		/// managers reach it through Instance to send their own requests.
		/// </summary>
		public static readonly WSManager Instance = new WSManager();

		#region Parts
		public readonly AccountManager Account = new AccountManager();
		public readonly CreditManager Credit = new CreditManager();
		public readonly SessionManager Session = new SessionManager();
		public readonly ConfigManager Config = new ConfigManager();
		public readonly BonusManager Bonus = new BonusManager();
		public readonly FriendManager Friend = new FriendManager();
		public readonly GiftManager Gift = new GiftManager();
		public readonly MessageManager Message = new MessageManager();
		public readonly NewsManager News = new NewsManager();
		public readonly RefundManager Refund = new RefundManager();
		public readonly ChallengeManager Challenge = new ChallengeManager();
		public readonly ArenaInfoManager Arena = new ArenaInfoManager();
		public readonly SurpriseManager Surprise = new SurpriseManager();
		#endregion

		#region Events
		/// <summary>
		/// The login went through; the controller then logs into the game server.
		/// </summary>
		public event EventHandler LoginCompleteHandler;
		/// <summary>
		/// Logged in on both servers, with the game's parameters.
		/// </summary>
		public event EventHandler ReadyHandler;
		public event EventHandler<AuthorizedEventArgs> FailAuthorizedHandler;
		public event EventHandler ConnectionFailedHandler;
		public event EventHandler LogOutHandler;
		#endregion

		private WSManager()
		{
		}

		/// <summary>
		/// The game server's parameters, the same object as GlobalManager.parameterManager.
		/// </summary>
		public SmartfoxParameterManager Parameter
		{
			get { return SmartfoxParameterManager.Instance; }
		}

		public string Token { get; private set; }

		public bool IsLogin { get; private set; }

		#region Login
		public void LoginAsGuest()
		{
			// Before any login Token is null, so Send adds no token field to this request.
			Send<LoginResult>(WSPath.GuestLogin, new RequestData(), response => OnLoginResponse(response, LoginType.Guest));
		}

		public void LoginByToken(string token)
		{
			RequestData data = new RequestData();
			data.AddField(WSField.Token, token);
			// Reads the login type that OnLoginResponse saved at the last successful login, with
			// Guest passed as the fallback argument. The token login then reports and saves that
			// type again.
			LoginType loginType = StorageManager.Load(StorageKey.LoginType, LoginType.Guest);
			Send<LoginResult>(WSPath.TokenLogin, data, response => OnLoginResponse(response, loginType));
		}

		private void OnLoginResponse(Response response, LoginType loginType)
		{
			switch (response.Code)
			{
				case ResponseCode.Ok:
					// The token, profile, chips and session are set before IsLogin and the event,
					// so LoginCompleteHandler handlers find them in place. Setting Credit.Chip
					// raises ChipChangedHandler first.
					LoginResult result = (LoginResult)response.Data;
					Token = result.Token;
					Account.Profile = result.Profile;
					Credit.Chip = result.Chip;
					Session.UserOnlineInfo = new UserOnlineInfo(result.OnlineTime);
					StorageManager.Save(StorageKey.ObdalioToken, result.Token);
					StorageManager.Save(StorageKey.LoginType, loginType);
					if (result.IsNew)
					{
						AnalyticsHelper.Instance.TrackRegisterEvent(loginType);
					}
					else
					{
						AnalyticsHelper.Instance.TrackLoginEvent(loginType);
					}
					AnalyticsHelper.Instance.UserProperty.Id = result.Profile.Id;
					AnalyticsHelper.Instance.UserProperty.Chip = result.Chip;
					AnalyticsHelper.Instance.UserProperty.OnlineTime = result.OnlineTime;
					IsLogin = true;
					Model.Instance.HasLogin = true;
					OnLoginComplete();
					break;
				// ConnectionFailed comes from Send when no answer was read. Every other non-Ok
				// code, such as Unauthorized for an unknown token, is reported as a refused login.
				case ResponseCode.ConnectionFailed:
					OnConnectionFailed();
					break;
				default:
					OnFailAuthorized(new AuthorizedEventArgs());
					break;
			}
		}

		/// <summary>
		/// Called by the controller once the game server sent the parameters: the player's data is
		/// asked for, each part raising its events when its answer changes it.
		/// </summary>
		public void Ready()
		{
			// Each load returns before its answer arrives. ReadyHandler is therefore raised before
			// any of these answers, and the parts' events come later in no set order.
			Account.LoadVipStatus();
			Friend.LoadFriends();
			Gift.LoadGiftStatus();
			Message.LoadMessages();
			News.LoadNews();
			Refund.LoadRefund();
			Challenge.LoadChallenges();
			Arena.Load();
			OnReady();
		}

		public void Logout()
		{
			// IsLogin is read before it is cleared, so LogOutHandler is raised only when a login
			// was in place. A second Logout raises nothing.
			bool wasLogin = IsLogin;
			Token = null;
			IsLogin = false;
			Model.Instance.HasLogin = false;
			Account.Profile = null;
			if (wasLogin)
			{
				OnLogOut();
			}
		}
		#endregion

		#region Request
		/// <summary>
		/// Sends a GET to the web service and answers with the data read as T.
		/// </summary>
		public void Send<T>(string path, RequestData data, Action<Response> callback)
		{
			if (Token != null)
			{
				data.AddField(WSField.Token, Token);
			}
			// Host, path and query are joined with no separator added, e.g. the host followed by
			// "bonus/get" and the parameters. The host is therefore expected to end with a slash.
			string url = Model.Instance.GameConfiguration.WebServiceHost + path + data.GetUrlParameters();
			UnityWebRequest request = UnityWebRequest.Get(url);
			// The handler runs when Unity completes the operation, not inside Send. The request is
			// disposed before the callback, so the callback gets only the Response.
			request.SendWebRequest().completed += operation =>
			{
				Response response;
				// Any result other than Success, such as a connection, protocol or data processing
				// error, becomes ConnectionFailed with no data. An HTTP error status is therefore
				// never read as a web service code.
				if (request.result != UnityWebRequest.Result.Success)
				{
					Debug.Log("WSManager: " + path + " failed: " + request.error);
					response = new Response(ResponseCode.ConnectionFailed, null);
				}
				else
				{
					response = Read<T>(request.downloadHandler.text);
				}
				request.Dispose();
				callback(response);
			};
		}

		private static Response Read<T>(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				// A code number outside the enum is kept as that number, and a switch over the
				// codes sends it to its default branch. Data is read only for Ok with a "data"
				// member that is not JSON null; otherwise it stays null.
				ResponseCode code = (ResponseCode)document.RootElement.GetProperty(WSJson.Code).GetInt32();
				object data = null;
				JsonElement element;
				if (code == ResponseCode.Ok && document.RootElement.TryGetProperty(WSJson.Data, out element) && element.ValueKind != JsonValueKind.Null)
				{
					data = element.Deserialize<T>(WSJson.Options);
				}
				return new Response(code, data);
			}
		}
		#endregion

		#region Raise
		protected virtual void OnLoginComplete()
		{
			if (LoginCompleteHandler != null)
			{
				LoginCompleteHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnReady()
		{
			if (ReadyHandler != null)
			{
				ReadyHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnFailAuthorized(AuthorizedEventArgs e)
		{
			if (FailAuthorizedHandler != null)
			{
				FailAuthorizedHandler(this, e);
			}
		}

		protected virtual void OnConnectionFailed()
		{
			if (ConnectionFailedHandler != null)
			{
				ConnectionFailedHandler(this, EventArgs.Empty);
			}
		}

		protected virtual void OnLogOut()
		{
			if (LogOutHandler != null)
			{
				LogOutHandler(this, EventArgs.Empty);
			}
		}
		#endregion

		/// <summary>
		/// A login the web service refused.
		/// </summary>
		public class AuthorizedEventArgs : EventArgs
		{
		}
	}
}
