/*
 * Builds the inbox text for a Rami game invitation. The invitation's numeric variant is cast to
 * RamiGameVariant and mapped to one of four localized strings. The inviting player's name is then
 * put into that text before it goes to the inherited Content label.
 */
using Com.Obdalio.Smartfox.Invitation;
using Com.Obdalio.Smartfox.Table.Rami;
namespace Com.Obdalio.View.Popup.Inbox.InvitationRequest
{
    public class RamiInvitationRequestItem : InvitationRequestItem {
        /// <summary>
        /// A variant outside the four cases leaves the text empty, so the item shows blank text
        /// instead of failing.
        /// </summary>
        protected override void GetInvitationContent(Invitation invitation, string playerName) {
            string invitationText = string.Empty;
            // The cast does not check the value, so any number the invitation carries reaches the
            // switch unchanged.
            RamiGameVariant gameVariant = (RamiGameVariant) invitation.Variant;
            var lang = GlobalManager.languageManager;
            switch (gameVariant) {
                case RamiGameVariant.Any:
                    invitationText = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_ANY_PLAYER");
                    break;
                case RamiGameVariant.FourPlayer:
                    invitationText = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_FOUR_PLAYER");
                    break;
                case RamiGameVariant.ThreePlayer:
                    invitationText = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_THREE_PLAYER");
                    break;
                case RamiGameVariant.TwoPlayer:
                    invitationText = lang.Get("INBOX_POPUP_GAME_INVITATION_RAMI_TWO_PLAYER");
                    break;
            }
            // Replace swaps every occurrence of [NAME]. A localized string without the placeholder
            // is shown as it is.
            Content.text = invitationText.Replace("[NAME]", playerName);
        }
    }
}
