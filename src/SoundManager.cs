using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game's sounds while UserProgress.SoundOn is set, and the menu music while in MainScene
/// and UserProgress.MusicOn is set. Lives on the Splash managers object, kept across scenes.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	public AudioSource MenuMusic;
	public AudioSource ButtonClick;
	public AudioSource LoadingDeparting;
	public AudioSource UnlockNewItem;
	public AudioSource WorldChoose;
	public AudioSource WrongIngredient;

	#region MONOBEHAVIOURS
	private void Awake()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	protected override void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		base.OnDestroy();
	}
	#endregion

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		ApplyMusic();
	}

	/// <summary>
	/// Starts the menu music in MainScene when it is on, and stops it everywhere else.
	/// </summary>
	internal void ApplyMusic()
	{
		if (Singleton<DataLoader>.Instance.UserProgress.MusicOn && SceneManager.GetActiveScene().name == "MainScene")
		{
			if (!MenuMusic.isPlaying)
			{
				MenuMusic.Play();
			}
		}
		else
		{
			MenuMusic.Stop();
		}
	}

	#region MUSIC
	internal void Stop_MenuMusic()
	{
		MenuMusic.Stop();
	}
	#endregion

	#region SOUNDS
	internal void Play_ButtonClick()
	{
		PlaySound(ButtonClick);
	}

	internal void Play_LoadingDeparting()
	{
		PlaySound(LoadingDeparting);
	}

	internal void Play_UnlockNewItem()
	{
		PlaySound(UnlockNewItem);
	}

	internal void Play_WorldChosse()
	{
		PlaySound(WorldChoose);
	}

	internal void Play_WrongIngredient()
	{
		PlaySound(WrongIngredient);
	}

	private void PlaySound(AudioSource source)
	{
		if (Singleton<DataLoader>.Instance.UserProgress.SoundOn)
		{
			source.Play();
		}
	}
	#endregion
}
