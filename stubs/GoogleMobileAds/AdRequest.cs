// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): an ad request and its builder.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// What an ad load asks for. Built with AdRequest.Builder.
    /// </summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
