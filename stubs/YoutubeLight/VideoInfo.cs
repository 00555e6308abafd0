// Stand-in for the YoutubeLight library (outside code; YouTube is not reached): one downloadable stream of a video.
namespace YoutubeLight
{
    /// <summary>One stream of a video: its container, its height in lines and where to fetch it.</summary>
    public class VideoInfo
    {
        public VideoInfo(VideoType videoType, int resolution, string downloadUrl)
        {
            VideoType = videoType;
            Resolution = resolution;
            DownloadUrl = downloadUrl;
        }

        public VideoType VideoType { get; private set; }

        public int Resolution { get; private set; }

        /// <summary>Always false: the stand-in's addresses need no decryption.</summary>
        public bool RequiresDecryption { get; }

        public string DownloadUrl { get; }
    }
}
