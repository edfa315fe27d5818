/*
 * Fills the arena description tab with localized texts and medal badge images. Labels are set from
 * language keys in OnChangeLanguage. On each Show, the comma-separated "REWARD_MEDAL_RANK"
 * parameter gives a list of rank keys, and ArenaService.LoadMedal is called with the current arena
 * id. On an Ok response, the i-th badge downloads the medal image stored under the i-th rank key.
 * Reset clears every badge, and OnInit calls it so the tab starts empty.
 */
using Com.Obdalio.Smartfox.Arena;
using Com.Obdalio.Utils.Timer;
using Com.Obdalio.View.Component.Tab;
using Com.Obdalio.View.Component.Control;
using Com.Obdalio.Language;
using UnityEngine.UI;
using Com.Obdalio.WebService;
using Com.Obdalio.WebService.Arena;
using Com.Obdalio.Utils;

namespace Com.Obdalio.View.Popup.Arena
{
    public class ArenaDescriptionPanel : TabContent
    {
        /// <summary>
        /// Badges in display order; index i shows the medal for the i-th rank key of the parameter
        /// list, so the inspector order must match that list.
        /// </summary>
        public DownloadableImage[] BadgeImages;

        public Text PageTitle;
        public Text TabTitle;
        public Text TabContent;
        public Text RankSegment1;
        public Text RankSegment2;
        public Text RankSegment3;
        public Text RankSegment4;
        public Text Top1Label;
        public Text Top2Label;
        public Text Top3Label;
       
        protected override void OnInit()
        {
            base.OnInit();
            // Clearing the badges at init means none shows a stale image before the first medal
            // response arrives.
            Reset();
        }

        void Start()
        {
            Init();
        }

        protected override void OnChangeLanguage()
        {
            base.OnChangeLanguage();
            PageTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_DESCRIPTION_PAGE_TITLE");
            TabTitle.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_DESCRIPTION_TAB_TITLE");
            TabContent.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_DESCRIPTION_TAB_CONTENT");
            RankSegment1.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_DESCRIPTION_RANK_SEGMENT_1");
            RankSegment2.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_DESCRIPTION_RANK_SEGMENT_2");
            RankSegment3.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_DESCRIPTION_RANK_SEGMENT_3");
            RankSegment4.text = GlobalManager.languageManager.Get("ARENA_POPUP_TAB_CONTENT_DESCRIPTION_RANK_SEGMENT_4");
            // The podium labels use shared short keys rather than arena-specific ones.
            Top1Label.text = GlobalManager.languageManager.Get("1ST");
            Top2Label.text = GlobalManager.languageManager.Get("2ND");
            Top3Label.text = GlobalManager.languageManager.Get("3RD");
        }

        public override void Show()
        {
            base.Show();

            // Parsed as comma-separated ints, e.g. "1,2,3" gives [1,2,3]; each value is a key into
            // the medal dictionary, not an index.
            var rangeMedal = GlobalManager.parameterManager.GetArrayValue<int>("REWARD_MEDAL_RANK", ',');
            // The request is asynchronous, so badges fill in only when the callback runs; the rank
            // list read above is captured for it.
            ArenaService.LoadMedal(GlobalManager.wsManager.Arena.Id,
                response =>
                {
                    // Any other response code leaves the badges as they were, which after Reset
                    // means empty.
                    if (response.Code == ResponseCode.Ok)
                    {
                        // The cast relies on Data holding an ArenaMedalList for this call; its
                        // Medals are looked up by rank key below.
                        var medalImages = ((ArenaMedalList)response.Data).Medals;

                        int imageCount = BadgeImages.Length;
                        int rangeCount = rangeMedal.Length;
                       
                        // Stops at the shorter of badges and rank keys, so a mismatch of the two
                        // never indexes out of range.
                        for (int i = 0; i < imageCount && i < rangeCount; i++)
                        {
                            int key = rangeMedal[i];

                            // A rank with no medal entry leaves only its own badge empty; later
                            // badges keep their positions because i still advances.
                            if (medalImages.ContainsKey(key))
                            {
                                BadgeImages[i].DownloadImage(medalImages[key], -1);
                            }
                        }
                    }
                });
           
        }

        public override void Reset()
        {
            base.Reset();

            // Clears every badge, not only those that were filled by the last Show.
            for (int i = 0; i < BadgeImages.Length; i++)
            {
                BadgeImages[i].Reset();
            }
           
        }
    }
}
