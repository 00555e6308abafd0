/*
 * Keeps a list mapping names and TypeSound values to audio clips found under Resources/sounds.
 * searchSounds appends an entry for each clip whose name is not yet listed, clearSounds drops
 * entries whose clip is missing, and getAudioClip returns the clip of the first entry with a
 * matching type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "sounds", menuName = "Talking2/SoundsData", order = 1)]
public class SoundsData : ScriptableObject
{
    [Serializable]
    public struct soundInfo
    {
        public string name;
        public TypeSound typeSound;
        public AudioClip audio;
    }
    
    public List<soundInfo> sounds;
    
    private string m_SoundPath = "sounds/";
        
    public void searchSounds()
    {
        AudioClip[] filesSounds = Resources.LoadAll<AudioClip>(m_SoundPath);

        if (sounds == null)
        {
            sounds = new List<soundInfo>(filesSounds.Length);
        }

        soundInfo objTemp;

        // The same struct value is reused; each Add stores a copy, and new entries keep the
        // default TypeSound value.
        objTemp = new soundInfo();

        for(int i = 0; i < filesSounds.Length; i++)
        {
            // Counts entries whose name differs; if it equals sounds.Count, no entry has this
            // name. For example, with 3 entries and no match the count is 3 and the clip is added.
            int compare = 0;
            for(int j = 0; j < sounds.Count; j++)
            {
                if(filesSounds[i].name.CompareTo(sounds[j].name) != 0)
                {
                    compare++;
                }
            }

            if(compare == sounds.Count)
            {
                objTemp.name = filesSounds[i].name;  
                objTemp.audio = filesSounds[i];
                sounds.Add(objTemp);
            }
        }
    }

    public void clearSounds()
    {
        AudioClip[] filesSounds = Resources.LoadAll<AudioClip>(m_SoundPath);

        if (sounds == null)
        {
            return;
        }

        for(int i = 0; i < sounds.Count; i++)
        {
            if( sounds[i].audio == null)
            {
                sounds.RemoveAt(i);
                // After a removal, the recursive call rescans from the start, so entries shifted
                // into the removed slot are checked too.
                clearSounds();
            }
        }
        
    }

    public void removeSounds()
    {
        if (sounds == null)
        {
            return;
        }
        sounds.Clear();
    }

    public AudioClip getAudioClip(TypeSound sound)
    {
        for (int i = 0; i < sounds.Count; i++)
        {
            if(sounds[i].typeSound.CompareTo(sound) == 0)
            {
                return sounds[i].audio;
            }
        }

        // Returns null when no entry has that type.
        return null;
    }
}
