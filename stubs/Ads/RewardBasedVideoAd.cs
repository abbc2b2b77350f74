// Stand-in for the mobile ads SDK (Google Mobile Ads for Unity), not the real service: a rewarded
// video that "plays" for a few seconds of unscaled game time, printing what it does through
// Debug.Log, and then raises OnAdClosed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        /// <summary>How long a video plays, in seconds of unscaled game time.</summary>
        internal const float PlaySeconds = 3f;

        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            Debug.Log("Ads: rewarded video loaded " + adUnitId);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Plays a loaded video; each video plays once and must be loaded again.</summary>
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("Ads: rewarded video playing");
            GameObject player = new GameObject("RewardedVideo");
            UnityEngine.Object.DontDestroyOnLoad(player);
            player.AddComponent<RewardedVideoPlayer>().ad = this;
        }

        internal void finish()
        {
            Debug.Log("Ads: rewarded video closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The object that counts the playing time of a shown video, then ends it.</summary>
    internal class RewardedVideoPlayer : MonoBehaviour
    {
        internal RewardBasedVideoAd ad;
        private float played;

        void Update()
        {
            played += Time.unscaledDeltaTime;
            if (played >= RewardBasedVideoAd.PlaySeconds && ad != null)
            {
                RewardBasedVideoAd finished = ad;
                ad = null;
                Destroy(gameObject);
                finished.finish();
            }
        }
    }
}
