/*
 * Computes a Google Mobile Ads banner size and a horizontal offset from the current screen. A
 * screen diagonal of at least 7 inches counts as a tablet, which picks both a reference resolution
 * and a base ad size. The base width is rescaled from that reference into density-independent
 * units, and the height keeps the base ratio. Every property re-reads Screen on each access.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace Com.Obdalio.Helper
{
    public class AdmobHelper
    {
        private static float DefaultDPI
        {
            get
            {
                return 160;
            }
        }
        private static float DefaultWidth
        {
            get
            {
                return IsTablet ? 2048 : 960;
            }
        }
        private static float DefaultHeight
        {
            get
            {
                return IsTablet ? 1536 : 640;
            }
        }
        private static int AdWidthSize
        {
            get
            {
                return IsTablet ? 640 : 320;
            }
        }
        private static int AdHeightSize
        {
            get
            {
                return IsTablet ? 200 : 100;
            }
        }
        private static float AdRatio
        {
            get
            {
                return (float)AdHeightSize / (float)AdWidthSize;
            }
        }
        private static bool IsTablet
        {
            get
            {
                // A zero or negative dpi falls back to 160. For example, 1080x1920 px at 480 dpi
                // gives 2.25x4 inches, a diagonal of about 4.59 inches, so the device counts as a
                // phone.
                float dpi = Screen.dpi <= 0 ? DefaultDPI : Screen.dpi;
                float widthInInches = Screen.width / dpi;
                float heightInInches = Screen.height / dpi;
                double screenDiagonal = Mathf.Sqrt(Mathf.Pow(widthInInches, 2) + Mathf.Pow(heightInInches, 2));
                bool isTablet = screenDiagonal >= 7.0;
                return isTablet;
            }
        }
        private static int pixelsToDP(int pixel)
        {
            float dpi = Screen.dpi <= 0 ? DefaultDPI : Screen.dpi;
            // Dividing by dpi/160 turns pixels into dp. For example, 1080 px at 480 dpi becomes
            // 360 dp.
            return (int)Math.Ceiling(pixel / (dpi / DefaultDPI));
        }
        private static int getAdsWidthInDP(int size)
        {
            float widthUnitsMultiplier = DefaultWidth / Screen.width;
            float defaultAspectRatio = DefaultWidth / DefaultHeight;
            float currentAspectRatio = (float)Screen.width / (float)Screen.height;
            float aspectRatioMultiplier = currentAspectRatio / defaultAspectRatio;
            float dpi = Screen.dpi <= 0 ? DefaultDPI : Screen.dpi;
            // Worked example for a phone at 1080x1920 px and 480 dpi: width units 960/1080≈0.889,
            // aspect multiplier 0.5625/1.5=0.375, so dpMultiplier=3×0.889×0.375=1.0 and a 320 base
            // stays 320.
            float dpMultiplier = (dpi / DefaultDPI) * widthUnitsMultiplier * aspectRatioMultiplier;
            float sizeInDP = size / dpMultiplier;
            int width = (int)Math.Ceiling(sizeInDP);
            return width;
        }
        public static AdSize BannerSize
        {
            get
            {
                int adWidth = AdWidthSize;
                int width = getAdsWidthInDP(adWidth);
                // Both size pairs share the ratio 0.3125, so a 320 width gives a height of 100.
                int height = (int)Math.Ceiling(width * AdRatio);
                AdSize bannerSize = new AdSize(width, height);
                return bannerSize;
            }
        }
        public static int AdPosition
        {
            get
            {
                // Halving the leftover dp centres the banner. For example, (360−320)/2 gives an
                // offset of 20.
                int xPos = (int)Math.Ceiling((pixelsToDP(Screen.width) - BannerSize.Width) / 2.0f);
                return xPos;
            }
        }
    }
}
