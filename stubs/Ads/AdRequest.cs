// Stand-in for the mobile ads SDK (Google Mobile Ads for Unity), not the real service: an ad
// request carries nothing here; it is built the way the SDK builds it.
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

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public readonly int width;
        public readonly int height;

        public AdSize(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }
}
