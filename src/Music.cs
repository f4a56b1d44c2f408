using System.Collections.Generic;
using UnityEngine;

//reprodukcija muzike
public class Music : MonoBehaviour 
{
	// Loops the track it plays (set on the source in the scene).
	public AudioSource audioSource;

	public Dictionary<string, AudioClip> musicClips;

	public float maxMusicVolume = 1.0f;
	public float musicVolumeMultiplier = 1.0f;

	private string currentMusic = string.Empty;

	/// <summary>
	/// Every clip under Resources/FX/Music is keyed by its name.
	/// </summary>
	public void InitLoad()
	{
		AudioClip[] clips = Resources.LoadAll<AudioClip>("FX/Music/");

		musicClips = new Dictionary<string, AudioClip>();

		for(int i = 0; i < clips.Length; i++)
		{
			musicClips[clips[i].name] = clips[i];
		}
	}

	/// <summary>
	/// The track already playing goes on without a restart, so the map music carries on from the
	/// play scene.
	/// </summary>
	public void PlayMusic(string audioMusic)
	{
		if (audioMusic == currentMusic)
			return;

		AudioClip clipM;

		if (musicClips.TryGetValue(audioMusic, out clipM))
		{
			audioSource.clip = clipM;
			audioSource.Play();
			currentMusic = audioMusic;
			return;
		}

		CylevexDebug.Log("Music clip didn't found " + audioMusic);
	}

	public void StopMusic()
	{
		audioSource.Stop();
		currentMusic = string.Empty;
	}

	public void SetMusicVolume()
	{
		audioSource.volume = musicVolumeMultiplier * maxMusicVolume;
	}
}
