/*
 * Title-screen controller that binds the music and sound sliders to AudioManager volumes, plays
 * title music and exposes scene-loading and quit actions for buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{
	[SerializeField]
	private Slider musicVolume;
	[SerializeField]
	private Slider soundVolume;
    [SerializeField]
    AudioClip TitleMusic;
    [SerializeField]
    AudioClip TestSound;

	private void Start()
	{
		if (musicVolume)
		{
			// The slider values are set before the listeners are added, so the test sound does not
			// fire on start.
			musicVolume.value = AudioManager.Instance.MusicVolume;
			musicVolume.onValueChanged.AddListener(MusicLevelChanged);
		}
		if (soundVolume)
		{
			soundVolume.value = AudioManager.Instance.SoundVolume;
			soundVolume.onValueChanged.AddListener(SoundLevelChanged);
		}
        AudioManager.Instance.PlayMusic(TitleMusic, true,.1f);
	}

    public void Menu()
    {
        SceneManager.LoadScene("TitleScene");
    }
    public void Play()
	{
		SceneManager.LoadScene("GameScene");
	}

	public void Exit()
	{
		// Quit has no effect in the editor; it closes only a built player.
		Application.Quit();
	}

	private void MusicLevelChanged(float value)
	{
		AudioManager.Instance.MusicVolume = value;
	}

	private void SoundLevelChanged(float value)
	{
		AudioManager.Instance.SoundVolume = value;
		// A test clip plays on every sound-slider change so the new level can be heard.
		if (TestSound)
		{
			AudioManager.Instance.PlaySound(TestSound);
		}
	}
}
