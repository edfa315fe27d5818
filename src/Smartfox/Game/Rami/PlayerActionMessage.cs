using Sfs2X.Entities.Data;

namespace Com.Obdalio.Smartfox.Game.Rami
{
	/// <summary>
	/// An action done at the table. Keys: "i" the player's id, "a" the PlayerAction, "c" the card
	/// or cards (comma-joined; a drawn card only for the one who drew it), "l" the meld's index on
	/// the table and "p" the place in it for a lay-off (a new meld has no "p"), "j" the joker given
	/// back by a lay-off.
	/// </summary>
	public class PlayerActionMessage
	{
		public PlayerActionMessage(ISFSObject data)
		{
			PlayerId = (sbyte)data.GetByte("i");
			ActionType = (PlayerAction)data.GetByte("a");
			string card = data.ContainsKey("c") ? data.GetUtfString("c") : null;
			GroupPosition = data.ContainsKey("l") ? (sbyte)data.GetByte("l") : (sbyte)-1;
			LayoffPosition = data.ContainsKey("p") ? (sbyte)data.GetByte("p") : (sbyte)-1;
			JokerTakeBack = data.ContainsKey("j") ? data.GetUtfString("j") : null;

			switch (ActionType) {
				case PlayerAction.Draw:
					DrawCard = card;
					break;
				case PlayerAction.Take:
					TakeCard = card;
					break;
				case PlayerAction.Discard:
					Discard = card;
					break;
				case PlayerAction.Play:
					NewMeld = string.IsNullOrEmpty(card) ? new string[0] : card.Split(',');
					break;
			}
		}

		public sbyte PlayerId {
			get;
			private set;
		}

		public PlayerAction ActionType {
			get;
			private set;
		}

		public string DrawCard {
			get;
			private set;
		}

		public string TakeCard {
			get;
			private set;
		}

		public string Discard {
			get;
			private set;
		}

		public string[] NewMeld {
			get;
			private set;
		}

		/// <summary>
		/// -1 when the play made a new meld (it is then the last meld on the table).
		/// </summary>
		public sbyte GroupPosition {
			get;
			private set;
		}

		public sbyte LayoffPosition {
			get;
			private set;
		}

		public string JokerTakeBack {
			get;
			private set;
		}
	}
}
