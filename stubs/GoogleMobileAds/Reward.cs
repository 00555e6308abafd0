// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): the reward of a watched rewarded video.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }
}
