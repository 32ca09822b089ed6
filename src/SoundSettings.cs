using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Music and sound switches of the settings pop-up; sits on the SettingsPopup object and shows
/// each flag on its button's image.
/// </summary>
public class SoundSettings : MonoBehaviour
{
	public Sprite MusicOnSprite;
	public Sprite MusicOffSprite;
	public Sprite SoundOnSprite;
	public Sprite SoundOffSprite;

	private SettingsPopup m_settingsPopup;

	#region MONOBEHAVIOURS
	private void Awake()
	{
		m_settingsPopup = GetComponent<SettingsPopup>();
	}

	private void OnEnable()
	{
		ShowState();
	}
	#endregion

	internal void SoundSwitch()
	{
		UserProgress progress = Singleton<DataLoader>.Instance.UserProgress;

		// SoundManager reads the flag on every sound it plays.
		progress.SoundOn = !progress.SoundOn;
		Singleton<DataLoader>.Instance.SaveUserProgress();

		ShowState();
	}

	internal void MusicSwitch()
	{
		UserProgress progress = Singleton<DataLoader>.Instance.UserProgress;

		progress.MusicOn = !progress.MusicOn;
		Singleton<DataLoader>.Instance.SaveUserProgress();

		Singleton<SoundManager>.Instance.ApplyMusic();

		ShowState();
	}

	private void ShowState()
	{
		UserProgress progress = Singleton<DataLoader>.Instance.UserProgress;

		m_settingsPopup.btnMusic.GetComponent<Image>().sprite = progress.MusicOn ? MusicOnSprite : MusicOffSprite;
		m_settingsPopup.btnSound.GetComponent<Image>().sprite = progress.SoundOn ? SoundOnSprite : SoundOffSprite;
	}
}
