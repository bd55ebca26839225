// Stand-in for the Unity Ads SDK: shows interstitials at once as log lines, serves no ads.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public interface IUnityAdsShowListener
    {
        void OnUnityAdsShowStart(string placementId);
        void OnUnityAdsShowClick(string placementId);
    }

    public static class Advertisement
    {
        private static IUnityAdsShowListener _showingListener;

        public static string ShowingPlacement { get; private set; }

        public static int ShownCount { get; private set; }

        /// <summary>
        /// Unity Ads displays an ad before calling back, but this stub displays nothing and calls
        /// OnUnityAdsShowStart at once.
        /// </summary>
        public static void Show(string placementId, IUnityAdsShowListener showListener)
        {
            ShowingPlacement = placementId;
            _showingListener = showListener;
            ShownCount++;
            Debug.Log("Ads: showing interstitial " + placementId);
            if (showListener != null)
            {
                showListener.OnUnityAdsShowStart(placementId);
            }
        }

        public static bool ClickShowing()
        {
            if (ShowingPlacement == null)
            {
                return false;
            }
            Debug.Log("Ads: interstitial clicked");
            if (_showingListener != null)
            {
                _showingListener.OnUnityAdsShowClick(ShowingPlacement);
            }
            return true;
        }

        internal static void Reset()
        {
            ShowingPlacement = null;
            _showingListener = null;
            ShownCount = 0;
        }
    }
}
