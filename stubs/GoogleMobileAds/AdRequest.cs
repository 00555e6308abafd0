// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): an ad request and its builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// What an ad load asks for. Built with AdRequest.Builder.
    /// </summary>
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        private readonly List<string> m_TestDevices;

        private AdRequest(Builder builder)
        {
            m_TestDevices = new List<string>(builder.TestDevices);
        }

        public List<string> TestDevices
        {
            get { return new List<string>(m_TestDevices); }
        }

        public class Builder
        {
            internal readonly List<string> TestDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}
