using Com.Obdalio.Smartfox;
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Smartfox.Chat;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.Smartfox.Invitation.Rami;
using Com.Obdalio.Smartfox.Parameter;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View;
using Com.Obdalio.View.InGame;
using Com.Obdalio.WebService;

namespace Com.Obdalio
{
	/// <summary>
	/// The one place the views reach the game's managers. The managers are singletons of their own
	/// (X.Instance); the controller is the MonoBehaviour of the kept object that the Intro scene
	/// holds, and InGame is the table view of the in-game scene while it is loaded.
	/// </summary>
	public static class GlobalManager
	{
		public static Controller controller { get { return Controller.Instance; } }
		public static SmartfoxManager smartfoxManager { get { return SmartfoxManager.Instance; } }
		public static WSManager wsManager { get { return WSManager.Instance; } }
		public static PopupManager popupManager { get { return PopupManager.Instance; } }
		public static Language.LanguageManager languageManager { get { return Language.LanguageManager.Instance; } }
		public static Sound.SoundManager soundManager { get { return Sound.SoundManager.Instance; } }
		public static SmartfoxParameterManager parameterManager { get { return SmartfoxParameterManager.Instance; } }
		public static ChatManager chatManager { get { return ChatManager.Instance; } }

		public static RamiTableManager TableManager { get { return RamiTableManager.Instance; } }
		public static RamiGameManager GameManager { get { return RamiGameManager.Instance; } }
		public static RamiInvitationManager InvitationManager { get { return RamiInvitationManager.Instance; } }
		public static ArenaManager ArenaManager { get { return ArenaManager.Instance; } }

		/// <summary>
		/// Set by the in-game view while its scene is loaded.
		/// </summary>
		public static BaseInGame InGame { get; set; }
	}
}
