/*
 * Shows the current arena season's rankings as a tab, with a fixed set of top-rank rows and a
 * virtualized scroll list of the full leaderboard. Show makes this panel the scroll's delegate and
 * then sends two separate service requests. Each request covers its target with a loading icon,
 * which the callback removes. The leaderboard response fills playerRanks, which the delegate
 * methods read by index when the scroll asks for rows. The view then centers on the current
 * player's row or jumps to the top. Hide and Reset both clear the rows, the list and the scroll,
 * and refresh the notice text.
 */
using Com.Obdalio.Utils;
using Com.Obdalio.View.Component;
using Com.Obdalio.View.Component.Control.Scroll;
using Com.Obdalio.View.Component.Tab;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Arena;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Arena
{
	public class ArenaLeaderboardPanel : TabContent, IEnhancedScrollDelegate
	{
		#region Fields
		public Text PageTitle;
		public Text TopTitle;

		public ArenaLeaderboardItem BaseArenaLeaderboardItem;
		public ArenaLeaderboardItem[] ArenaLeaderboardItem;

		public EnhancedScroll ScrollView;
		public GameObject Leaderboard;
		public GameObject Content;
		public Text ContentText;
		
		/// <summary>
		/// Backing data for the scroll rows. SetData indexes it directly, so SetSizeData must be
		/// called with its Count whenever it changes.
		/// </summary>
		private List<ArenaRank> playerRanks = new List<ArenaRank>();
		
		#endregion

		#region Methods

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();

			PageTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_PLAYER_RANK_PAGE_TITLE");

			TopTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_PLAYER_RANK_TITLE");

			UpdateNoticeContent();
		}

		public override void Show()
		{
			base.Show();
			ScrollView.Init(this);
			GetTopRankData();
			GetArenaLeaderboard();
		}

		private void ResetTopRankItem()
        {
			for (int i = 0, n = ArenaLeaderboardItem.Length; i < n; i++)
			{
				ArenaLeaderboardItem[i].Reset();
			}
		}

		private void GetTopRankData()
		{
			int arenaVariant = GlobalManager.wsManager.Arena.Item.Variant;
			int variantId = GlobalManager.wsManager.Arena.GetVariantId(arenaVariant);

			int itemsLength = ArenaLeaderboardItem.Length;

			for(int i=0; i<itemsLength; i++)
            {
				// Every fixed row gets a loading icon, and both callback branches dispose each
				// one, so no icon is left after either outcome.
				LoadingIconManager.Create(ArenaLeaderboardItem[i].transform, 0.5f);
            }

			ArenaService.LoadCurrentSeasonTopRank(variantId, (Response response) =>
			{
				if (response.Code == ResponseCode.Ok)
				{
					ArenaRankList topRank = (ArenaRankList)response.Data;

					int rankItemsLength = topRank.ArenaRanks.Count;

					for(int i=0; i<itemsLength; i++)
                    {
						LoadingIconManager.Dispose(ArenaLeaderboardItem[i].transform);

						// The server may return fewer ranks than there are fixed rows. The extra
						// rows keep what they showed, which after Hide or Reset is the
						// placeholder; for example, 3 rows and 2 ranks leaves the third row
						// untouched.
						if(i < rankItemsLength)
                        {
							// Top rows use a 7-character name limit and pass no index, so they get
							// the highlight color or NormalColor, never striping.
							ArenaLeaderboardItem[i].UpdateData(topRank.ArenaRanks[i], 7);
                        }
					}
				}
				else
				{
					for (int i = 0; i < itemsLength; i++)
					{
						LoadingIconManager.Dispose(ArenaLeaderboardItem[i].transform);
					}
				}
			});
		}

		private void UpdateNoticeContent()
		{
			// The notice changes only when an arena is set and its Id is not -1. With no Rank, the
			// player-rank notice is shown; with a Rank but no loaded ranks, the empty-leaderboard
			// notice is shown. Otherwise ContentText keeps its text.
			if (GlobalManager.wsManager.Arena != null && GlobalManager.wsManager.Arena.Id != -1)
			{
				if (GlobalManager.wsManager.Arena.Rank == null)
				{
					ContentText.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_PLAYER_RANK_CONTENT");
				}
				else
				{
					if(playerRanks.Count == 0)
                    {
						ContentText.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_LEADERBOARD_EMPTY");
					}
				}
			}
		}

		private void GetArenaLeaderboard()
		{
			int arenaVariant = GlobalManager.wsManager.Arena.Item.Variant;
			int variantId = GlobalManager.wsManager.Arena.GetVariantId(arenaVariant);

			// Without a Rank for the player, no request is sent and the notice panel is shown
			// instead.
			if (GlobalManager.wsManager.Arena.Rank != null)
			{
				Content.SetActive(false);

				LoadingIconManager.Create(ScrollView.transform,0.5f);
				
				ArenaService.LoadCurrentSeasonLeaderboard(variantId, (Response response) =>
				{
					LoadingIconManager.Dispose(ScrollView.transform);

					if (response.Code == ResponseCode.Ok)
					{
						ArenaRankList leaderBoardList = (ArenaRankList)response.Data;

						// Cleared before refilling so that a repeated Show does not append
						// duplicate ranks.
						playerRanks.Clear();

						playerRanks.AddRange(leaderBoardList.ArenaRanks);
						if (playerRanks.Count == 0)
						{
							Content.SetActive(true);
							UpdateNoticeContent();
						}

						ScrollView.SetSizeData(playerRanks.Count);

						// GetRankIndex reads Arena.Rank, which was checked for null before the
						// request was sent.
						int rankIndex = GetRankIndex();
						if (rankIndex != -1)
						{
							ScrollView.CenterItem(rankIndex);
						}
						else
						{
							//normalized position 1: the top position of scroll view.
							ScrollView.ScrollNormalizedPosition = 1;
						}
					}
					else
					{
						Content.SetActive(true);
						UpdateNoticeContent();
					}
				});
			}
			else
			{
				Content.SetActive(true);
				UpdateNoticeContent();
			}
		}

		/// <summary>
		/// Linear search for the player's account id that returns the first match or -1; for
		/// example, a match in the fifth entry returns 4.
		/// </summary>
		private int GetRankIndex()
		{
			int n = playerRanks.Count;

			int accountId = GlobalManager.wsManager.Arena.Rank.AccountId;

			for (int i = 0; i < n; i++)
			{
				if (accountId == playerRanks[i].AccountId)
				{
					return i;
				}
			}

			return -1;
		}

		public override void Hide()
		{
			base.Hide();
			CleanUp();
		}

		public override void Reset()
		{
			base.Reset();
			CleanUp();
		}

		/// <summary>
		/// Shared by Hide and Reset. UpdateNoticeContent runs after ClearAll so that it sees an
		/// empty playerRanks.
		/// </summary>
		private void CleanUp()
		{
			ResetTopRankItem();

			ClearAll();

			UpdateNoticeContent();
		}

		public void ClearAll()
		{
			playerRanks.Clear();

			ScrollView.ClearAll();
		}
		#endregion

		#region IEnhancedScrollDelegate implementation

		public IEnhancedScrollItem CreateObject(EnhancedScroll scroll, Type type)
		{
			ArenaLeaderboardItem item = Instantiate(BaseArenaLeaderboardItem);
			return item;
		}

		/// <summary>
		/// The recycled row is reset before it is filled. Passing the index turns on striping, and
		/// names are cut at a space within 15 characters.
		/// </summary>
		public virtual void SetData(EnhancedScroll scroll, IEnhancedScrollItem item, int index)
		{
			ArenaLeaderboardItem arenaLeaderboardItem = item as ArenaLeaderboardItem;
			arenaLeaderboardItem.Reset();
			arenaLeaderboardItem.UpdateData(playerRanks[index], 15,index,true);
		}

		/// <summary>
		/// Every row reports the template's size, so all rows share one size whatever the index.
		/// </summary>
		public Vector2 GetSizeItem(EnhancedScroll scroll, int index)
		{
			return BaseArenaLeaderboardItem.GetSize();
		}

		public virtual Type GetType(EnhancedScroll scroll, int index)
		{
			return BaseArenaLeaderboardItem.GetType();
		}
		#endregion
	}
}
