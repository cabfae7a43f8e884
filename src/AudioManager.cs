using UnityEngine;

/// <summary>
/// Plays the game's sounds through one AudioSource and its one music track, looping, through a
/// second. With sound off (Vars.sound) no sound is played; music started with music off
/// (Vars.bgm) stays paused until UnpauseMusic.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	AudioSource sound;
	AudioSource music;
	
	void Awake()
	{
		sound = gameObject.AddComponent<AudioSource>();
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}
	
	/// <summary>Plays clip once, at precedence as its volume.</summary>
	public void Play(AudioClip clip, float precedence = 1f)
	{
		if(Vars.sound == 1) sound.PlayOneShot(clip, precedence);
	}
	
	/// <summary>Starts clip as the music, replacing any music playing or paused.</summary>
	public void PlayMusic(AudioClip clip, float volume)
	{
		music.clip = clip;
		music.volume = volume;
		music.Play();
		if(Vars.bgm == 0) music.Pause();
	}
	
	public void StopMusic()
	{
		music.Stop();
	}
	
	public void PauseMusic()
	{
		music.Pause();
	}
	
	public void UnpauseMusic()
	{
		music.UnPause();
	}
}
