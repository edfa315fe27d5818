/*
 * Shows a surprise category's icon on a tab. It uses a serialized cached texture when the category
 * name matches one, and otherwise loads the image from a URL sized to the icon's rect. The loaded
 * image item is kept so it can be disposed on Dispose, on OnDestroy, or before the next load
 * starts.
 */
using System;
using Com.Obdalio.Helper;
using Com.Obdalio.View.Component.Tab;
using Com.Obdalio.WebService.Surprise;
using UnityEngine;
using UnityEngine.UI;

namespace Com.Obdalio.View.InGame.Suprise
{
    public class SurpriseTabElement : TabElement
    {
        /// <summary>
        /// Paired by index with CachedTabName: the texture at the index whose name matches is the
        /// one shown.
        /// </summary>
        public Texture2D[] CachedTabIcon;
        public string[] CachedTabName;

        private LoadImageHelper.LoadImageItem _loadImageItem;
        /// <summary>
        /// Incremented for each remote load; only the callback carrying the latest value may apply
        /// its texture.
        /// </summary>
        private int _token = 0;

        new RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public override void Dispose()
        {
            base.Dispose();
            ClearCacheImage();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ClearCacheImage();
        }

        private void ClearCacheImage()
        {
            if (_loadImageItem != null)
            {
                _loadImageItem.Dispose();
                _loadImageItem = null;
            }

        }

        public void UpdateData(SurpriseCategory surpriseCategory)
        {
            if (!LoadCachedIcon(surpriseCategory.Name))
            {
                var categoryImageUrl = GlobalManager.wsManager.Surprise
                    .GetCategoryImageUrl(surpriseCategory,
                        (int) TabIcon.rectTransform.rect.width, (int) TabIcon.rectTransform.rect.height);
                // The previous load's image item is disposed before a new load begins, so only one
                // is held at a time.
                ClearCacheImage();

                LoadImageHelper.Load(categoryImageUrl, (loadImageItem, token) =>
                {
                    // this != null uses Unity's destroyed-object check; a token behind _token
                    // means a later UpdateData started another load, so this older result is
                    // dropped.
                    if (this != null && token == _token)
                    {
                        _loadImageItem = loadImageItem;
                        var texture = loadImageItem.GetTexture();
                        TabIcon.texture = texture;
                        TabIcon.enabled = true;
                    }
                }, ++_token, true, categoryImageUrl);
            }
        }

        private bool LoadCachedIcon(string name)
        {
            // Linear search with case-sensitive Equals where the first match wins; an empty or
            // unmatched list returns false so UpdateData falls back to the remote load.
            for (int index = 0; index < CachedTabName.Length; index++)
            {
                if (CachedTabName[index].Equals(name))
                {
                    TabIcon.texture = CachedTabIcon[index];
                    TabIcon.enabled = true;
                    return true;
                }
            }

            return false;
        }
    }
}
