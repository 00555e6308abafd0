// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): the argument of a failed ad load.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
