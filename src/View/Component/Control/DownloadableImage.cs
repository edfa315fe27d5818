/*
 * Shows a remote image in a RawImage by building a URL sized to the image's rect, downloading it
 * through LoadImageHelper and applying the texture only when the callback's token matches the
 * latest request, so older responses are dropped. Reset, Dispose and OnDestroy release the held
 * item, and Reset also restores DefaultColor.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Obdalio.Helper;
using Com.Obdalio.Data;

namespace Com.Obdalio.View.Component.Control {
    public class DownloadableImage : BaseView {
        public RawImage RawImage;

        LoadImageHelper.LoadImageItem _loadImageItem;

        Vector2 _sizeImage;
        /// <summary>
        /// Read from the rect once and cached; a zero size is re-read on every access until the
        /// rect is laid out.
        /// </summary>
        Vector2 ImageSize {
            get {
                if (_sizeImage == Vector2.zero) {
                    _sizeImage = RawImage.rectTransform.rect.size;
                }
                return _sizeImage;
            }
        }

        int _token;

        public bool IsCacheOnDisk = false;

        public Color DefaultColor;

        /// <summary>
        /// White leaves a loaded texture untinted; with no texture the image shows DefaultColor.
        /// </summary>
        void SetTexture(Texture texture = null) {
            RawImage.texture = texture;
            if (texture != null) {
                RawImage.color = Color.white;
            } else {
                RawImage.color = DefaultColor;
            }
        }

        public void DownloadImage(string url, int downloadToken = -1) {
            Reset();
            if (this != null && !string.IsNullOrEmpty (url)) {
                LoadingIconManager.Create (RawImage.transform, 0.5f);
                url = Model.Instance.GameConfiguration.ImageHost + "upload/" + ImageOption(ImageSize.x, ImageSize.y) + "/" + url;

                // A caller's token is used as given; otherwise the counter advances, e.g. 3
                // becomes 4.
                _token = downloadToken != -1 ? downloadToken : _token + 1;
                LoadImageHelper.Load (url, (LoadImageHelper.LoadImageItem loadImageData, int token) => {
                    if (RawImage != null) {
                        LoadingIconManager.Dispose (RawImage.transform);
                    }
                    // Unity reports a destroyed component as null, and a mismatched token means a
                    // newer request superseded this one.
                    if (this != null && token == _token) {
                        _loadImageItem = loadImageData;
                        SetTexture(loadImageData.GetTexture());
                    }
                }, _token, IsCacheOnDisk, url);
            }
        }

        void ClearCache() {
            if (_loadImageItem != null) {
                _loadImageItem.Dispose();
                _loadImageItem = null;
            }
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            ClearCache();
        }

        public void Dispose() {
            ClearCache();
        }

        public void Reset() {
            ClearCache();
            SetTexture();
        }

        private string ImageOption(float width, float height, int radius = 0, bool isGrayscale = false, bool isSepia = false) {
            // Sizes are truncated: 200.7 by 100 gives "w_200,h_100,c_scale,q_auto:best", and
            // radius 5 appends ",r_5".
            return string.Format("w_{0},h_{1},c_scale,q_auto:best", (int)width, (int)height) + (radius > 0 ? ",r_" + radius : string.Empty) + (isGrayscale ? ",e_grayscale" : string.Empty) + (isSepia ? ",e_sepia" : string.Empty);
        }
    }
}
