/*
 * Sends Rami game invitations or opens the table-creation popup for them. An invitation carries
 * the recipient, variant, bet and an optional password. In-game invitations take the variant and
 * join credit from the current table.
 */
using Com.Obdalio;
using Sfs2X.Entities.Data;
using Com.Obdalio.Smartfox;
using Com.Obdalio.Smartfox.Game.Common;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View.Popup.Rami;
using Com.Obdalio.Data;

namespace Com.Obdalio.Smartfox.Invitation.Rami
{
	public class RamiInvitationManager : InvitationManager
	{
		public static readonly RamiInvitationManager Instance = new RamiInvitationManager();
		
		public RamiInvitationManager()
		{
		}
		
        /// <summary>
        /// The password key is added only when the password is not empty, so the default "" leaves
        /// it out. The isSameTeam argument is not put into the message.
        /// </summary>
        public void SendGameInvitation(int accountId, bool isSameTeam, RamiGameVariant variant, int bet, string password = "")
		{
			ISFSObject param = new SFSObject();
			param.PutInt ("to", accountId);
			param.PutByte ("v", (byte)variant);
			param.PutInt ("b", bet);
			if (password!=string.Empty)
				param.PutUtfString("p", password);
			
			SendInvitationParam (accountId, param);
		}
		
		public override void SendGameInvitationOutGame (int toAccountId, bool sameTeam = false)
		{
			// Outside a game nothing is sent here; the create-table popup opens with the recipient
			// and team flag.
			GlobalManager.popupManager.ShowPopup (PopupName.CreateTablePopup, RamiCreateTablePopup.DataInvitation (toAccountId, sameTeam));
        }
        
        public override void SendGameInvitationInGame (int toAccountId, bool sameTeam = false)
		{
			SendGameInvitation(toAccountId, sameTeam, GlobalManager.TableManager.Variant, GlobalManager.TableManager.CreditForJoin);
		}
	}
}
