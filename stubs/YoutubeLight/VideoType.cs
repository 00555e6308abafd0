// Stand-in for the YoutubeLight library (outside code; YouTube is not reached): the container types of a video stream.
namespace YoutubeLight
{
    public enum VideoType
    {
        Mp4
    }
}
