// Stand-in for the mobile ads SDK (Google Mobile Ads for Unity), not the real service: a banner
// that is "shown" or hidden by printing what it does through Debug.Log. Nothing is fetched.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdPosition position;
        private bool loaded;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>Loads the banner; as in the SDK, a loaded banner shows at once.</summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Ads: banner loaded " + adUnitId);
            Show();
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            Debug.Log("Ads: banner shown at " + position);
        }

        public void Hide()
        {
            if (!loaded)
            {
                return;
            }
            Debug.Log("Ads: banner hidden");
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
