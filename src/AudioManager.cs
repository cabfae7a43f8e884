using UnityEngine;

/// <summary>
/// Plays the game's sounds and its one music track. This host makes no sound: it keeps a record
/// of the last sound played and of the music playing or paused.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	public AudioClip lastSound;
	public float lastPrecedence;
	public AudioClip music;
	public float musicVolume;
	public bool musicPaused;
	
	public void Play(AudioClip clip, float precedence = 1f)
	{
		lastSound = clip;
		lastPrecedence = precedence;
	}
	
	/// <summary>Starts clip as the music, replacing any music playing or paused.</summary>
	public void PlayMusic(AudioClip clip, float volume)
	{
		music = clip;
		musicVolume = volume;
		musicPaused = false;
	}
	
	public void StopMusic()
	{
		music = null;
		musicPaused = false;
	}
	
	public void PauseMusic()
	{
		if(music != null) musicPaused = true;
	}
	
	public void UnpauseMusic()
	{
		musicPaused = false;
	}
}
