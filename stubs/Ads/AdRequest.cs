// Stand-in for the mobile ads SDK (Google Mobile Ads for Unity), not the real service: an ad
// request carries nothing here; it is built the way the SDK builds it. AdSize and AdPosition are
// what a banner is made with.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    /// <summary>A banner's size; nothing is drawn, so only the standard banner exists.</summary>
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Bottom
    }
}
