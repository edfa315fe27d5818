/*
 * Serves offline player data from one scene-wide instance: the local player's name, avatar
 * textures by index, and NPC descriptions built as SFS2X data objects. Subclasses raise
 * ResponseHandler through OnResponse and override TakeResponse and GetNPCData. Awake overwrites
 * name slot 0 with a localised guest name, so GetMyName returns it from then on.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Com.Obdalio.ServerOffline {
    public class BaseServerOffline : MonoBehaviour {
        public static BaseServerOffline Instance;
        [SerializeField]
        Texture[] _textures;
        [SerializeField]
        Texture _defaultTexture;
        [SerializeField]
        protected string[] _playerNames;
        
        public event Action<string, ISFSObject> ResponseHandler;

        public string GetMyName() {
            return _playerNames[0];
        }

        void Awake() {
            Instance = this;
            _playerNames[0] = GlobalManager.languageManager.Get("OFFLINE_MODE_GUEST");
        }

        /// <summary>
        /// Any id outside the texture array, negatives included, falls back to the default texture.
        /// </summary>
        public Texture GetAvatar (int id) {
            if (id >= 0 && id < _textures.Length) {
                return _textures[id];
            } else {
                return _defaultTexture;
            }
        }

        protected virtual void OnResponse (string cmd, ISFSObject data) {
            if (ResponseHandler != null)
                ResponseHandler (cmd, data);
        }

        /// <summary>
        /// The id picks the name slot, unless a name is given, and also the avatar and position.
        /// For example, id 2 yields _playerNames[2] at position 2 with avatar 2.
        /// </summary>
        public virtual ISFSObject GetNPCData (int id, string name = null) {
            return getNPCSFSData(string.IsNullOrEmpty(name) ? _playerNames[id] : name, id, id);
        }

        /// <summary>
        /// The avatar is stored under three keys, twice as a byte and once as an int. The byte
        /// casts keep only the low 8 bits.
        /// </summary>
        ISFSObject getNPCSFSData (string name, int avatar, int position) {
            ISFSObject sfsData = new SFSObject();
            sfsData.PutUtfString(PlayerInformationMessage.NPC_NAME, name);
            sfsData.PutByte(PlayerInformationMessage.POSITION, (byte)position);
            sfsData.PutByte(PlayerInformationMessage.NPC_AVATAR, (byte)avatar);
            sfsData.PutByte(PlayerInformationMessage.NPC_AVATAR_2, (byte)avatar);
            sfsData.PutInt(PlayerInformationMessage.NPC_NEW_AVATAR, avatar);
            return sfsData;
        }

        public virtual void TakeResponse (ISFSObject data) {

        }
    }
}
