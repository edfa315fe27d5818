using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.Smartfox.Table.Rami;
namespace Com.Obdalio.View.Popup.Inbox.InvitationRequest
{
    public class RamiInvitationRequestItem : InvitationRequestItem {
        /// <summary>
        /// A variant outside the four cases leaves type empty, so the item shows blank text instead
        /// of failing.
        /// </summary>
        protected override void GetInvitationContent(Invitation invitation, string playerName) {
            string type = string.Empty;
            RamiGameVariant gameVariant = (RamiGameVariant) invitation.Variant;
            var lang = GlobalManager.languageManager;
            switch (gameVariant) {
                case RamiGameVariant.Any:
                    type = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_ANY_PLAYER");
                    break;
                case RamiGameVariant.FourPlayer:
                    type = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_FOUR_PLAYER");
                    break;
                case RamiGameVariant.ThreePlayer:
                    type = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_THREE_PLAYER");
                    break;
                case RamiGameVariant.TwoPlayer:
                    type = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_TWO_PLAYER");
                    break;
            }
            // Each localized invitation string carries a [NAME] placeholder, which is replaced
            // with playerName.
            Content.text = type.Replace("[NAME]", playerName);
        }
    }
}
