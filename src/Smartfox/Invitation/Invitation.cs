using Sfs2X.Entities.Data;
using Com.Obdalio.WebService.Account;

namespace Com.Obdalio.Smartfox.Invitation
{
	/// <summary>
	/// A game invitation received from another player: the variant and bet of the inviter's table
	/// and the inviter's profile.
	/// </summary>
	public class Invitation
	{
		public int Id;
		public sbyte Variant;
		public int Bet;
		public Profile Profile;

		public static Invitation Parse(ISFSObject param)
		{
			Invitation invitation = new Invitation();
			invitation.Id = param.GetInt(InvitationKey.Id);
			invitation.Variant = (sbyte)param.GetByte(InvitationKey.Variant);
			invitation.Bet = param.GetInt(InvitationKey.Bet);
			invitation.Profile = Profile.Parse(param.GetSFSObject(InvitationKey.From));
			return invitation;
		}
	}
}
