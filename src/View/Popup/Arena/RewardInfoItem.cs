/*
 * Displays one prize row of the arena reward ladder and styles it against the player's current
 * streak. UpdateData stores the streak this prize needs. OnChangeLanguage reuses that value to
 * rebuild the label, and UpdateStreak compares against it.
 */
using Com.Obdalio.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.Popup.Arena
{
	public class RewardInfoItem : BaseView
	{
		#region Fields
		private const float DISABLE_CANVAS_ALPHA = 0.5f;
		private const float ENABLE_CANVAS_ALPHA = 1f;

		public Text Label;
		public Text Value;

		public Color NormalColor;
		public Color HighlightColor;

		public CanvasGroup Canvas;

		public GameObject HighlightPanel;

		private int _requiredStreak;
		#endregion
		#region Methods
		public void UpdateData(int index, string prize)
		{
			// The index is zero-based, so index 0 means one win is needed.
			_requiredStreak = index + 1;

			Value.text = prize;

			Label.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_SUB_REWARDLIST_REMAIN_WIN_ITEM").Replace("[XXX]", _requiredStreak.ToString());
		}

		protected override void OnChangeLanguage()
		{
			base.OnChangeLanguage();
			Label.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_SUB_REWARDLIST_REMAIN_WIN_ITEM").Replace("[XXX]", _requiredStreak.ToString());
		}

		/// <summary>
		/// Rows already passed are plain and fully opaque, rows not yet reached are plain at half
		/// alpha, and the row equal to the streak is highlighted; for example, a streak of 2
		/// highlights the row built from index 1.
		/// </summary>
		public void UpdateStreak(int streak)
		{
			if (streak > _requiredStreak)
			{
				Label.color = NormalColor;
				Value.color = NormalColor;
				HighlightPanel.SetActive(false);
				Canvas.alpha = ENABLE_CANVAS_ALPHA;
			}
			else if (streak < _requiredStreak)
			{
				Label.color = NormalColor;
				Value.color = NormalColor;
				HighlightPanel.SetActive(false);
				Canvas.alpha = DISABLE_CANVAS_ALPHA;
			}
			else
			{
				Label.color = HighlightColor;
				Value.color = HighlightColor;
				HighlightPanel.SetActive(true);
				Canvas.alpha = ENABLE_CANVAS_ALPHA;
			}
		}

		public void Dispose()
		{
			Destroy(gameObject);
		}
		#endregion
	}
}
