/*
 * Keeps one audio manager alive across scene loads and forwards play, stop and volume calls to its
 * Sound, Music and VoiceOver components. Whichever comes first, Awake or a read of the instance
 * property, stores the instance, loads every clip and marks the object to survive scene changes. A
 * later copy that wakes destroys its own GameObject.
 */
using UnityEngine;

//ova skripta treba da bude samo jedna na celoj aplikaciji
public class SingletoneFXManager : MonoBehaviour
{
	private static SingletoneFXManager _instance;

	public Sound sound;
	public Music music;
	public VoiceOver voiceOver;

	public static SingletoneFXManager instance
	{
		get
		{
			// This path runs only when the property is read before any manager's Awake has run.
			if(_instance == null)
			{
				//inicijalizujem music i sound zvukove
				_instance = FindObjectOfType<SingletoneFXManager>();
				InitLoadFX();

				DontDestroyOnLoad(_instance.gameObject);
			}

			return _instance;
		}
	}

	void Awake()
	{
		if(_instance == null)
		{
			_instance = this;

			//inicijalizujem music i sound zvukove
			InitLoadFX();

			DontDestroyOnLoad(this);
		}
		else
		{
			if(this != _instance)
			{
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// Needs _instance set and all three component fields assigned before it is called.
	/// </summary>
	public static void InitLoadFX()
	{
		_instance.sound.InitLoad();
		_instance.music.InitLoad();

		_instance.voiceOver.InitLoad();
	}

	#region MUSIC
	public void PlayMusic(string fxFilename)
	{
		music.PlayMusic(fxFilename);
	}

	public void StopMusic()
	{
		music.StopMusic();
	}

	#endregion


	#region SOUNDS

	public void PlaySoundFX(string fxFilename)
	{
		sound.PlaySound(fxFilename);
	}

	public void StopSoundFX(string fxFilename)
	{
		sound.StopSound(fxFilename);
	}

	#endregion

	#region VoiceOver

	public void PlayVO(string fxFilename)
	{
		voiceOver.PlayVO(fxFilename);
	}

	#endregion

	#region SCREENS
	public void MuteSound()
	{
		// The sound mute also silences voice-over, because both share one switch.
		sound.soundVolumeMultiplier = 0.0f;
		sound.SetSoundVolume();

		voiceOver.voVolumeMultiplier = 0.0f;
		voiceOver.SetVOVolume();
	}

	public void MuteMusic()
	{
		music.musicVolumeMultiplier = 0.0f;
		music.SetMusicVolume();
	}

	public void UnMuteSound()
	{
		sound.soundVolumeMultiplier = 1.0f;
		sound.SetSoundVolume();

		voiceOver.voVolumeMultiplier = 1.0f;
		voiceOver.SetVOVolume();
	}

	public void UnMuteMusic()
	{
		music.musicVolumeMultiplier = 1.0f;
		music.SetMusicVolume();
	}

	public void SetSoundMultiplier(float multiplierValue)
	{
		// When the user's sound setting is off, the call changes nothing.
		if(!myUser.SoundSettings) return;
		
		// Clamps the value to the range 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
		if(multiplierValue < 0f) multiplierValue = 0f;
		if(multiplierValue > 1f) multiplierValue = 1f;

		sound.soundVolumeMultiplier = multiplierValue;
		sound.SetSoundVolume();
	}
	
	public void SetMusicMultiplier(float multiplierValue)
	{
		if(!myUser.MusicSettings) return;
		
		if(multiplierValue < 0f) multiplierValue = 0f;
		if(multiplierValue > 1f) multiplierValue = 1f;

		music.musicVolumeMultiplier = multiplierValue;
		music.SetMusicVolume();
	}

	#endregion
}
