// Stand-in for the YoutubeLight library's resolver (outside code; YouTube is not reached): computes a video id's download URLs from a set base address, with no network call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace YoutubeLight
{
    /// <summary>
    /// Sits beside the video player. GetDownloadUrls fills videoInfos with one MP4 stream per
    /// resolution in Resolutions, at BaseUrl + id + "_" + resolution + ".mp4", then calls back at
    /// once. The game passes bare video ids.
    /// </summary>
    public class RequestResolver : MonoBehaviour
    {
        /// <summary>Where the videos are served from; a setting points it at this machine.</summary>
        public static string BaseUrl = "http://127.0.0.1:8080/videos/";

        /// <summary>The resolutions offered for every video.</summary>
        public static int[] Resolutions = new int[] { 360, 720 };

        public List<VideoInfo> videoInfos = new List<VideoInfo>();

        /// <summary>
        /// Resolves the streams of a video into videoInfos and calls callback. The stand-in's streams
        /// need no decryption, so decryptionNeeded changes nothing.
        /// </summary>
        public IEnumerator GetDownloadUrls(Action callback, string videoUrl, bool decryptionNeeded)
        {
            List<VideoInfo> infos = new List<VideoInfo>();
            foreach (int resolution in Resolutions)
            {
                infos.Add(new VideoInfo(VideoType.Mp4, resolution, MakeUrl(videoUrl, resolution)));
            }
            videoInfos = infos;
            if (callback != null)
            {
                callback();
            }
            yield break;
        }

        /// <summary>Calls callback with the stream's usable address (the stand-in's addresses are plain).</summary>
        public IEnumerator DecryptDownloadUrl(Action<string> callback, VideoInfo videoInfo)
        {
            if (callback != null)
            {
                callback(videoInfo != null ? videoInfo.DownloadUrl : null);
            }
            yield break;
        }

        /// <summary>The address of one stream of a video id.</summary>
        private static string MakeUrl(string id, int resolution)
        {
            return BaseUrl + Uri.EscapeDataString(id ?? string.Empty) + "_" + resolution + ".mp4";
        }
    }
}
