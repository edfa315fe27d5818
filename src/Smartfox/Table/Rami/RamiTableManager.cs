/*
 * Creates or quick-joins Rami tables and records the settings the server sends on join. Create and
 * PlayNow send only while the table status is Undefined. A join stores credits, end-game points
 * and the variant, then builds the four seats in the game manager. Offline mode sets the variant,
 * zero join credit and 50 end points before the base join runs.
 */
using Sfs2X.Entities.Data;
using Com.Obdalio.Smartfox.Game.Rami;
using Com.Obdalio.ServerOffline.Rami;
namespace Com.Obdalio.Smartfox.Table.Rami
{
	public class RamiTableManager : TableManager
	{
		public static readonly RamiTableManager Instance = new RamiTableManager();
		
		public RamiTableManager ()
		{
		}
		
		public int EndGamePoint {
			get;
			private set;
		}
		public int CreditForWin {
			get;
			private set;
		}
		public RamiGameVariant Variant {
			get;
			private set;
		}
		
		public void Create(RamiGameVariant variant, int bet, string password = "", bool isTraining = false)
		{
			if (Status == TableStatus.Undefined) {
				ISFSObject param = new SFSObject();
				param.PutByte("v", (byte)variant);
				param.PutInt("b", bet);
				param.PutBool("t", isTraining);
				if (password != string.Empty)
					param.PutUtfString("p", password);

				// The command name is PREFIX followed by the command's numeric value.
				SmartfoxManager.Instance.Send(PREFIX + (short)TableCommand.CreateTable, param);
			}
		}

        public void PlayNow(RamiGameVariant variant, int bet)
        {
            if(Status == TableStatus.Undefined){
                ISFSObject param = new SFSObject();
                param.PutByte("v", (byte)variant);
                param.PutInt("b", bet);
			
                SmartfoxManager.Instance.Send(PREFIX + (short)TableCommand.PlayNow, param);
            }
        }
		
		protected override void OnHandleJoinTable(ISFSObject param)
		{
			base.OnHandleJoinTable(param);
			// Keys: "j" is the join credit, "l" the lose credit, "m" the end-game points, "w" the
			// win credit and "v" the variant byte.
			CreditForJoin = param.GetInt("j");
			CreditForLose = param.GetInt("l");
			EndGamePoint = param.GetInt("m");
			CreditForWin = param.GetInt("w");
			Variant = (RamiGameVariant)param.GetByte("v");
			// Seats are built only after Variant is set, because Reset reads it to assign player
			// ids.
			GlobalManager.GameManager.InitPlayer<RamiPlayerInfo>(RamiGameManager.NUM_MAX_PLAYER);
		}
		
		public void JoinOfflineMode(RamiGameVariant variant)
		{
			Variant = variant;
			CreditForJoin = 0;
			EndGamePoint = 50;
			base.JoinOfflineMode();
		}

		protected override void OnHandleKickTable(LeaveMessage message)
		{
			// Kicks are forwarded to the game manager, which clears the matching seat.
			GlobalManager.GameManager.HandlePlayerKicked(message);
		}
	}
}
