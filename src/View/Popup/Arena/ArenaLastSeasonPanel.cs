/*
 * Shows the previous arena season in a tab: the player's own row and last-season figures, plus a
 * list of top-ranked accounts. ArenaLastSeasonPanel.Show clears every row and then fills the own
 * row from the cached profile and cached last-season statistics. It then requests the top-rank
 * list from the server and fills one ArenaLastSeasonItem per slot when the reply arrives. Each
 * item shows an avatar, a name and a medal badge, and falls back to "N/A" and a default avatar
 * when it has no account. _topRankElementCount is only set in Show, so the row loops do nothing
 * until Show has run.
 */
namespace Com.Obdalio.View.Popup.Arena
{
    using Com.Obdalio.Data;
    using Com.Obdalio.Language;
    using Com.Obdalio.View.Component;
    using Com.Obdalio.View.Component.Control;
    using Com.Obdalio.View.Component.Tab;
    using Com.Obdalio.WebService;
    using Com.Obdalio.WebService.Account;
    using Com.Obdalio.WebService.Arena;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class ArenaLastSeasonItem : BaseView
    {
        public PlayerAvatar Avatar;
        public Text PlayerName;
        public Image DefaultAvatar;
        public DownloadableImage BadgeItem;

        /// <summary>
        /// Fills the avatar and name from an account profile and hides the placeholder avatar. The
        /// badge is left alone; UpdateProfileMedal sets it separately.
        /// </summary>
        public void UpdateProfileData(Profile profile)
        {
            this.Avatar.UpdateData(profile.Id, profile.Avatar);
            this.PlayerName.text = profile.Name;
            this.DefaultAvatar.gameObject.SetActive(false);
        }

        /// <summary>
        /// A null or empty medal clears the badge. Any other value is handed to DownloadImage as
        /// the source of the badge image.
        /// </summary>
        public void UpdateProfileMedal(String medal)
        {
            if (!String.IsNullOrEmpty(medal))
            {
                this.BadgeItem.DownloadImage(medal, -1);
            }
            else
            {
                this.BadgeItem.Reset();
            }
        }

        /// <summary>
        /// A null account stands for an empty ranking slot: the default avatar is shown, the name
        /// reads "N/A" and the badge is cleared. A real account fills the avatar, name and medal
        /// from the statistics record.
        /// </summary>
        public void UpdateData(ArenaStatisticsAccount player)
        {
            if (player == null)
            {
                this.DefaultAvatar.gameObject.SetActive(true);
                this.PlayerName.text = "N/A";
                this.BadgeItem.Reset();
            }
            else
            {
                this.Avatar.UpdateData(player.AccountId, player.Avatar);
                this.DefaultAvatar.gameObject.SetActive(false);
                this.PlayerName.text = player.Name;
                UpdateProfileMedal(player.Medal);
            }
        }

        /// <summary>
        /// Clears the name, avatar and badge but does not change whether DefaultAvatar is visible.
        /// </summary>
        public void Reset()
        {
            this.PlayerName.text = "N/A";
            this.Avatar.Reset();
            this.BadgeItem.Reset();
        }
    }

    public class ArenaLastSeasonPanel : TabContent
    {
        public Text PageTitle;
        public Text TopRankTitle;
        public ArenaLastSeasonItem MyRankItem;
        public Text MyRankTitle;
        public Text PositionLabel;
        public Text BestStreakLabel;
        public Text WinLabel;
        public Text ChipWinLabel;
        public ArenaLastSeasonItem[] TopRankItems;
        public Text PositionValue;
        public Text BestStreakValue;
        public Text WinValue;
        public Text ChipWinValue;
        /// <summary>
        /// The number of top-rank rows the loops touch. It is copied from TopRankItems.Length in
        /// Show and is 0 until then, so a Reset before the first Show resets only MyRankItem.
        /// </summary>
        private int _topRankElementCount;

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            this.PageTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_TOPRANK_PAGE_TITLE");
            this.TopRankTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_TOPRANK_TITLE_TOPRANK");
            this.MyRankTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_TOPRANK_TITLE_MYRANK");
            this.PositionLabel.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_TOPRANK_POSITION");
            this.BestStreakLabel.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_TOPRANK_BESTSTREAK");
            this.WinLabel.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_TOPRANK_WIN");
            this.ChipWinLabel.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_TOPRANK_CHIPWIN");
        }

        /// <summary>
        /// The order matters. The row count must be set before ResetElement so that every row is
        /// cleared. The own row is then filled at once from cached data, and the top ranks arrive
        /// later through LoadRankData's callback.
        /// </summary>
        public override void Show()
        {
            base.Show();
            this._topRankElementCount = this.TopRankItems.Length;
            this.ResetElement();
            // Blanked first so no stale figures from an earlier opening stay on screen while
            // UpdateOwnData runs.
            this.PositionValue.text = String.Empty;
            this.BestStreakValue.text = String.Empty;
            this.WinValue.text = String.Empty;
            this.ChipWinValue.text = String.Empty;
            this.MyRankItem.UpdateProfileData(GlobalManager.wsManager.Account.Profile);
            this.UpdateOwnData(GlobalManager.wsManager.Arena.LastSeasonStatisticsAccount);
            LoadRankData();
        }

        public override void Reset()
        {
            base.Reset();
            this.ResetElement();
        }

        private void ResetElement()
        {
            this.MyRankItem.Reset();
            for (int i = 0; i < this._topRankElementCount; i++)
            {
                this.TopRankItems[i].Reset();
            }
        }

        /// <summary>
        /// Resolves the variant id of the current arena item and asks for that variant's
        /// last-season top ranks. On success the rows are filled by index, and slots beyond the
        /// list are marked empty. For example, 10 rows and 3 accounts fill rows 0–2 and set rows
        /// 3–9 to "N/A". Any other response code empties every row.
        /// </summary>
        private void LoadRankData()
        {
            var ws = GlobalManager.wsManager;
            var variant = ws.Arena.Item.Variant;
            var variantId = ws.Arena.GetVariantId(variant);

            Action<Response> callback = (response) =>
            {
                if (response.Code == ResponseCode.Ok)
                {
                    var data = (ArenaStatisticsAccountList)response.Data;
                    var listSize = data.ListStatisticsAccount.Count;
                    for (int i = 0; i < this._topRankElementCount; i++)
                    {
                        if (i < listSize)
                        {
                            this.TopRankItems[i].UpdateData(data.ListStatisticsAccount[i]);
                        }
                        else
                        {
                            this.TopRankItems[i].UpdateData(null);
                        }
                    }
                }
                else
                {
                    UpdateNullPlayer();
                }
            };

            ArenaService.LoadLastSeasonTopRank(variantId, callback);
        }

        private void UpdateNullPlayer()
        {
            for (int i = 0; i < this._topRankElementCount; i++)
            {
                this.TopRankItems[i].UpdateData(null);
            }
        }

        /// <summary>
        /// A null record shows the localized N/A text in all four fields and clears the medal.
        /// Otherwise Rank 5 becomes "#5". The singular word is used unless the count is above 1, so
        /// Win 0 or 1 reads "WIN" and Win 2 reads "WINS"; chips follow the same rule.
        /// </summary>
        private void UpdateOwnData(ArenaStatisticsAccount data)
        {
            if (data == null)
            {
                this.PositionValue.text = GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_NA");
                this.BestStreakValue.text = GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_NA");
                this.WinValue.text = GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_NA");
                this.ChipWinValue.text = GlobalManager.languageManager.Get("MESSAGE_POPUP_ARENA_NA");
                this.MyRankItem.UpdateProfileMedal(string.Empty);
            }
            else
            {
                this.PositionValue.text = "#" + data.Rank.ToString();
                this.BestStreakValue.text = data.BestStreak.ToString() + " " + GlobalManager.languageManager.Get("ARENA_POPUP_STREAK");
                this.WinValue.text = data.Win.ToString() + " " + (data.Win > 1 ? GlobalManager.languageManager.Get("WINS") : GlobalManager.languageManager.Get("WIN"));
                this.ChipWinValue.text = data.ChipWon.ToString() + " " + (data.ChipWon > 1 ? GlobalManager.languageManager.Get("CHIPS") : GlobalManager.languageManager.Get("CHIP"));
                this.MyRankItem.UpdateProfileMedal(data.Medal);
            }
        }
    }
}
