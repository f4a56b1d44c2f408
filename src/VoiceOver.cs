/*
 * Loads the voice-over clips from the Resources folder FX/VO/ into a dictionary keyed by clip
 * name. It plays them through a single AudioSource. InitLoad must run before PlayVO or StopVO,
 * because it creates the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

//reprodukcija VO zvukova
public class VoiceOver : MonoBehaviour 
{
	public AudioSource audioSource;

	public Dictionary<string, AudioClip> soundClips;

	public float maxVoVolume = 1.0f;
	public float voVolumeMultiplier = 1.0f;

	

    public void InitLoad()
    {
		CylevexDebug.Log("ucitaj VO");
		AudioClip[] clips = Resources.LoadAll<AudioClip>("FX/VO/"); 

		soundClips = new Dictionary<string, AudioClip>();

        for(int i = 0; i < clips.Length; i++)
        {
            // Clip names must be unique, because Dictionary.Add throws on a repeated key.
            soundClips.Add(clips[i].name, clips[i]);
        }
    }

	public void PlayVO(string audioSound)
	{
		AudioClip clipS;
		
		if (soundClips.TryGetValue(audioSound, out clipS))
		{
			// PlayOneShot lets clips overlap and leaves audioSource.clip unchanged.
			audioSource.PlayOneShot(clipS);
			return;
		}

		CylevexDebug.Log("VO clip didn't found");
	}

	public void StopVO(string audioSound)
	{
		AudioClip clipS;
		
		if (soundClips.TryGetValue(audioSound, out clipS))
		{
			audioSource.clip = soundClips[audioSound];
			audioSource.Stop();

			return;
		}

		CylevexDebug.Log("VO clip didn't found");
	}

	public void SetVOVolume()
	{
		// For example, a multiplier of 0.5 with the maximum of 1.0 gives a volume of 0.5.
		audioSource.volume = voVolumeMultiplier * maxVoVolume;
	}
	
}
