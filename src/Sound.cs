/*
 * Loads every audio clip under Resources/FX/Sounds into a name-keyed dictionary, then plays or
 * stops clips by name through the one shared audioSource. InitLoad must run before PlaySound or
 * StopSound, because both read soundClips. An unknown name is only logged.
 */
using System.Collections.Generic;
using UnityEngine;

//reprodukcija zvucnih efekata
public class Sound : MonoBehaviour 
{
	public AudioSource audioSource;

	public Dictionary<string, AudioClip> soundClips;

	public float maxSoundVolume = 1.0f;
	public float soundVolumeMultiplier = 1.0f;

	/// <summary>
	/// Every clip under Resources/FX/Sounds is keyed by its name.
	/// </summary>
	public void InitLoad()
	{
		AudioClip[] clips = Resources.LoadAll<AudioClip>("FX/Sounds/");

		soundClips = new Dictionary<string, AudioClip>();

		for(int i = 0; i < clips.Length; i++)
		{
			// If two clips share a name, the later one overwrites the earlier.
			soundClips[clips[i].name] = clips[i];
		}
	}

	public void PlaySound(string audioSound)
	{
		AudioClip clipS;

		if (soundClips.TryGetValue(audioSound, out clipS))
		{
			audioSource.PlayOneShot(clipS);
			return;
		}

		CylevexDebug.Log("Sound clip didn't found " + audioSound);
	}

	public void StopSound(string audioSound)
	{
		AudioClip clipS;

		if (soundClips.TryGetValue(audioSound, out clipS))
		{
			audioSource.clip = clipS;
			audioSource.Stop();
			return;
		}

		CylevexDebug.Log("Sound clip didn't found " + audioSound);
	}

	public void SetSoundVolume()
	{
		// A multiplier of 0.5 with a maximum of 1.0 gives volume 0.5.
		audioSource.volume = soundVolumeMultiplier * maxSoundVolume;
	}
}
