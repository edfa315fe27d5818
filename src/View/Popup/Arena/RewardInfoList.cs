/*
 * Builds and owns the reward rows, each instantiated under MainPanel from a template. UpdateData
 * appends rows without removing old ones, so callers reset first. Reset and OnDestroy destroy
 * every row this list created.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Com.Obdalio.View.Popup.Arena
{
	public class RewardInfoList : BaseView
	{
		#region Fields
		public Transform MainPanel;
		public RewardInfoItem BaseRewardInfoItem;

		private List<RewardInfoItem> rewardItemList = new List<RewardInfoItem>();
		#endregion
		#region Methods
		public void UpdateData(string[] prizes)
		{
			int prizeCount = prizes.Length;

			// Rows are created from the second-to-last prize down to the first, so the last prize
			// gets no row. With 4 prizes the rows come from indices 2, 1 and 0, in that order;
			// with one prize or none, no row is made.
			for (int i = prizeCount - 2; i > -1; i--)
			{
				RewardInfoItem item = CreateInfoItem();
				item.UpdateData(i, prizes[i]);
				item.gameObject.SetActive(true);
				rewardItemList.Add(item);
			}
		}

		public void UpdateStreak(int streak)
		{
			for (int i = 0; i < rewardItemList.Count; i++)
			{
				rewardItemList[i].UpdateStreak(streak);
			}
		}

		private RewardInfoItem CreateInfoItem()
		{
			RewardInfoItem item = Instantiate(BaseRewardInfoItem);
			// Re-parenting makes each new row the last child, so rows appear in creation order.
			item.transform.SetParent(MainPanel);
			item.transform.localScale = Vector3.one;
			return item;
		}

		public void Reset()
		{
			DisposeChildren();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			DisposeChildren();
		}

		private void DisposeChildren()
		{
			for (int i = 0; i < rewardItemList.Count; i++)
			{
				rewardItemList[i].Dispose();
			}

			rewardItemList.Clear();
		}
		#endregion
	}
}
