/*
 * Fills one leaderboard row from an ArenaRank, and can also put the row back into a placeholder
 * state, so the enhanced scroll view can recycle it as an item. UpdateData paints the background.
 * The signed-in player's row gets the highlight color. Other rows get odd or even striping, but
 * only when an index is passed. Reset and UpdateData switch DefaultAvatar in opposite directions,
 * so a recycled row shows the default avatar until data arrives.
 */
using Com.Obdalio.Utils;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Component.Control.Scroll;
using Com.Obdalio.WebService.Arena;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Arena
{
	public class ArenaLeaderboardItem : BaseView, IEnhancedScrollItem
	{
		#region Fields

		public Image Background;

		public Color HighLightColor;
		public Color NormalColor;

		public Color OddColor;
		public Color EvenColor;

		public PlayerAvatar Avatar;

		public Text PlayerRank;
		public Text PlayerName;
		public Text PlayerChip;

		public LayoutElement _layoutElement;

		public GameObject DefaultAvatar;
		#endregion

		#region Properties
		public int Index { get; set; }

		/// <summary>
		/// Write-only setter: even values such as 0 or 2 give EvenColor, and odd values give
		/// OddColor.
		/// </summary>
		private int _position
		{
			set
			{
				if (value % 2 == 0)
				{
					Background.color = EvenColor;
				}
				else
				{
					Background.color = OddColor;
				}
			}
		}

		private bool _isHighLight
		{
			set
			{
				if (value)
				{
					Background.color = HighLightColor;
				}
				else
				{
					Background.color = NormalColor;
				}
			}
		}
		#endregion

		#region Methods

		public void UpdateData(ArenaRank player, int nameLimit = 15, int itemIndex = -1, bool cutAtSpace = false)
		{
			int playerId = player.AccountId;

			// The assignment runs the highlight setter first. For another player's row it sets
			// NormalColor, and striping then overwrites that when itemIndex is not -1; for
			// example, index 3 ends with OddColor.
			if (!(_isHighLight = playerId == GlobalManager.wsManager.Account.Profile.Id))
            {
				if (itemIndex != -1)
                {
					_position = itemIndex;
                }
			}
				
			PlayerRank.text = StringUtils.ToOrdinalNumber(player.Rank).ToLower();

			Avatar.UpdateData(playerId, player.Avatar);

			PlayerName.text = StringUtils.CutDownTextByLength(player.Name,nameLimit, "...",cutAtSpace);

			PlayerChip.text = player.ChipWon.ToString();

			if (DefaultAvatar != null)
			{
				DefaultAvatar.SetActive(false);
			}
		}

		public void Dispose()
		{
			Destroy(gameObject);
		}

		public Vector2 GetSize()
		{
			// When the field is not assigned, the component is looked up once and then cached for
			// later calls.
			if (_layoutElement == null)
			{
				_layoutElement = GetComponent<LayoutElement>();
			}

			return new Vector2(_layoutElement.preferredWidth, _layoutElement.preferredHeight);
		}

		public void OnDeactive()
		{
		}

		/// <summary>
		/// Placeholder state for a recycled row; SetData in the panel calls this before every
		/// UpdateData.
		/// </summary>
		public void Reset()
		{
			PlayerRank.text = string.Empty;

			PlayerName.text = "N/A";

			PlayerChip.text = "N/A";

			Avatar.Reset();
			
			if(DefaultAvatar != null)
            {
				DefaultAvatar.SetActive(true);
            }
		}
		#endregion
	}
}
