using Sfs2X.Entities.Data;
using Com.Obdalio.Utils;
namespace Com.Obdalio.Smartfox.Game.Rami
{
	/// <summary>
	/// Round result sent by the server. Keys that are missing leave their fields at the default
	/// value: 0, or null for the arrays.
	/// </summary>
	public class RoundEndMessage
	{
		public sbyte[] EndedPlayerID;
        
		public RoundEndMessage (ISFSObject data)
		{
			if (data.ContainsKey("w")) {
				WinnerId = (sbyte)data.GetByte("w");
			}
            
			if (data.ContainsKey("p")) {
				Points = data.GetShortArray("p");
			}
            
			if (data.ContainsKey("t")){
				TotalPoints = data.GetShortArray("t");
			}
			
			if (data.ContainsKey("m")) {
				EndedPlayerID = ArrayUtils.GetSByteArray(data, "m");
			} else {
				EndedPlayerID = null;
			}
		}
        
		/// <summary>
		/// -1 : None, otherwise id of player gets Win-Rami
		/// </summary>
		public sbyte WinnerId { 
			get;
			private set;
		}
        
		/// <summary>
		/// To display points give by Round End
		/// In Fours version - list point of 4 players
		/// In Threes version - point of 3 players. 0 at the first value
		/// In Twos version - point of 2 players, 2 players both 0's position
		/// </summary>
		public short[] Points { 
			get;
			private set;
		}
		/// <summary>
		/// Total points of player
		/// Every deal add point to total, reset in new game
		/// Use for end game logic
		/// </summary>
		public short[] TotalPoints {
			get;
			private set;
		}
	}
}
