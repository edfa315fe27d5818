/*
 * Holds the short key strings under which player and NPC fields are stored in ISFSObject payloads.
 */
namespace Com.Obdalio.ServerOffline {
    public class PlayerInformationMessage {
        public static string USER_FIRST_NAME = "n";
        public static string USER_FACEBOOK_ID = "f";
        public static string USER_ACCOUNT_ID = "i";
        public static string POSITION = "p";
        /// <summary>
        /// This shares its key string with USER_FIRST_NAME, and FORCE shares one with
        /// USER_FACEBOOK_ID.
        /// </summary>
        public static string NPC_NAME = "n";
        public static string NPC_AVATAR = "a";
        public static string NPC_AVATAR_2 = "z";
        public static string NPC_NEW_AVATAR = "na";
        public static string FORCE = "f";
        public static string ARENA_ID = "r";
    }
}
