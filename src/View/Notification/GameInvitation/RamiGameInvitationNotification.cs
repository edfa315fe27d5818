/*
 * Fills an incoming Rami invitation notification from a Hashtable that holds the variant, the
 * sender's profile and the bet. The variant selects a localized template, and its [NAME] and
 * [CHIP] placeholders are replaced with the profile name and the chip text from GetChipInfo.
 */
using Com.Obdalio.Data;
using Com.Obdalio.Helper;
using Com.Obdalio.Language;
using Com.Obdalio.Smartfox.Table.Rami;
using Com.Obdalio.View.Intro.GameMenu;
using System.Collections;
using UnityEngine;

namespace Com.Obdalio.View.Notification.GameInvitation
{
    public class RamiGameInvitationNotification : GameInvitationNotification
    {
        public override void UpdateData(object data)
        {
            base.UpdateData(data);
            Hashtable receiverData = data as Hashtable;
            // "variant" has to be a boxed sbyte, since it is unboxed to sbyte before the enum
            // cast, while "bet" is read through its text and parsed, so any value whose text is an
            // integer works.
            RamiGameVariant variant = (RamiGameVariant)(sbyte)receiverData["variant"];
            WebService.Account.Profile profile = receiverData["profile"] as WebService.Account.Profile;
            int bet = int.Parse(receiverData["bet"].ToString());

            string content = string.Empty;
            LanguageManager lan = GlobalManager.languageManager;
            // A variant not listed leaves content empty, so the replacements below have nothing to
            // change.
            switch (variant)
            {
                case RamiGameVariant.Any: content = lan.Get("NOTIFICATION_CONTENT_GAME_INVITATION_RAMI_ANY_PLAYER"); break;
                case RamiGameVariant.FourPlayer: content = lan.Get("NOTIFICATION_CONTENT_GAME_INVITATION_RAMI_FOUR_PLAYER"); break;
                case RamiGameVariant.ThreePlayer: content = lan.Get("NOTIFICATION_CONTENT_GAME_INVITATION_RAMI_THREE_PLAYER"); break;
                case RamiGameVariant.TwoPlayer: content = lan.Get("NOTIFICATION_CONTENT_GAME_INVITATION_RAMI_TWO_PLAYER"); break;
            }
            content = content.Replace("[NAME]", profile.Name)
                            .Replace("[CHIP]", GetChipInfo(bet));
            Content.text = content;
        }
    }
}
