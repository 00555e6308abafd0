/*
 * Stores per-language video lists whose names are kept encoded with a key held as bytes. addVideo
 * encodes a name and upserts it by UID into the list for the given language. getNewVideoName picks
 * a random entry, records it in the saved watch history and returns it decoded. Both methods read
 * videoBytes, so saveVideoBytes must have run first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[CreateAssetMenu(fileName = "VideoData", menuName = "Data/VideoData", order = 6)]
public class VideoData : ScriptableObject
{
	[Serializable]
	public struct VideoItem
    {
        public int UID;
        public String name;
    }
	[Header("Video")]

	public List<VideoItem> videoSpanish;
	public List<VideoItem> videoEnglish;
	public List<VideoItem> videoBrazilian;
	public List<VideoItem> videoJapanese;
	
	/// <summary>
	/// Hidden from the Inspector but still serialized, so the key stored by saveVideoBytes stays
	/// with the asset.
	/// </summary>
	[HideInInspector]
	public byte[] videoBytes;

	public void init()
	{
		videoSpanish = new List<VideoItem>();
		videoEnglish = new List<VideoItem>();
		videoBrazilian = new List<VideoItem>();
		videoJapanese = new List<VideoItem>();
	}
	
	public void saveVideoBytes()
	{
		videoBytes = Encoding.ASCII.GetBytes("VIDEO_NAME_KEY_PLACEHOLDER");
	}

	public void addVideo(int uid, String itemName, UIInfo.VideoLanguage language)
    {
        String key = Encoding.ASCII.GetString(videoBytes);		

		String enc = Encrypt (itemName, key);
		
		List<VideoItem> videoList = new List<VideoItem>();
		if(language == UIInfo.VideoLanguage.VL_ENGLISH)
		{
			videoList = videoEnglish;
		}
		else if(language == UIInfo.VideoLanguage.VL_SPANISH)
		{
			videoList = videoSpanish;
		}
		else if(language == UIInfo.VideoLanguage.VL_BRAZILIAN)
		{
			videoList = videoBrazilian;
		}
		else if (language == UIInfo.VideoLanguage.VL_JAPANESE)
		{
			videoList = videoJapanese;
		}
		// Matching is by UID within one language; the same UID in another language is a separate
		// entry.
		int indexItem = videoList.FindIndex(x => x.UID == uid);
		if (indexItem == -1)
        {			
			VideoItem item = new VideoItem();
            item.UID = uid;
            // Only the encoded form is stored, and the watch history compares against that same
            // form.
            item.name = enc;
			videoList.Add(item);
        }
        else
        {
            VideoItem item = videoList[indexItem];
            item.UID = uid;
            item.name = enc;
			videoList[indexItem] = item;
        }
    }
	
	/// <summary>
	/// Picks random entries until one not in the watched history is found, records it and returns
	/// it decoded. With every entry in the history any entry is taken; an empty list gives "".
	/// </summary>
	public string getNewVideoName(UIInfo.VideoLanguage language)
	{
		// A language outside the four cases leaves this empty list, so the method returns an empty
		// string.
		List<VideoItem> videoList = new List<VideoItem>();
		if(language == UIInfo.VideoLanguage.VL_ENGLISH)
		{
			videoList = videoEnglish;
		}
		else if(language == UIInfo.VideoLanguage.VL_SPANISH)
		{
			videoList = videoSpanish;
		}
		else if(language == UIInfo.VideoLanguage.VL_BRAZILIAN)
		{
			videoList = videoBrazilian;
		}
		else if (language == UIInfo.VideoLanguage.VL_JAPANESE)
		{
			videoList = videoJapanese;
		}
		if(videoList.Count == 0)
		{
			return string.Empty;
		}
		// When every entry is already in the history, any random pick is accepted; otherwise the
		// loop ends once it hits an unwatched entry.
		bool allSaw = videoList.TrueForAll(x => SGamePackageSave.GetInstance().m_VideoYoutubeSaw.Contains(x.name));
		while(true)
		{
		int rnd = UnityEngine.Random.Range (0, videoList.Count);
		String key2 = Encoding.ASCII.GetString(videoBytes);	
		String dec = Decrypt (videoList[rnd].name, key2);
		String encVideo = videoList[rnd].name;
		if(allSaw || !SGamePackageSave.GetInstance().m_VideoYoutubeSaw.Contains(encVideo))
		{
			addVideoSaw(encVideo);
				return dec;			
		}
	}
}
	
	private void addVideoSaw(String name)
	{
		List<String> videoYoutubeSaw = SGamePackageSave.GetInstance().m_VideoYoutubeSaw;		
		// The history holds at most 20 names: adding a 21st first removes the oldest.
		if(videoYoutubeSaw.Count >= 20)
		{
			videoYoutubeSaw.RemoveAt(0);
		}
		videoYoutubeSaw.Add(name);
		// Saves on every recorded view so the history persists.
		SSaveLoad.save();
	}

	public static string Encrypt(string strIn, string strKey)
	{
		String finalString = string.Empty;
		for (int i = 0; i < strIn.Length; i++)
		{
			// Each character is XORed with the key character at the same position, cycling through
			// the key, and written as decimal with at least two digits; for example, 65 XOR 70 is
			// 7 and is written as "07".
			finalString += string.Format("{0:00}", (int)strIn[i] ^ (int)strKey[i % strKey.Length]);
		}
		return finalString;
	}
	
	public static string Decrypt(string strIn, string strKey)
	{
		string finalString = string.Empty;
		for (int i = 0; i < strIn.Length; i += 2)
		{
			// Reads the text in two-digit pairs, which is the layout Encrypt produces for XOR
			// values from 0 to 99.
			byte value = System.Convert.ToByte(strIn.Substring(i, 2));
			// i / 2 is the character position, so the key cycles exactly as it does in Encrypt.
			finalString += (char) ( (int)value ^ (int)strKey[(i / 2) % strKey.Length]);
		}
		return finalString;
	}
}
