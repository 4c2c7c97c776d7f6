/*
 * Checks the title screen: the sliders set AudioManager's volumes, the music follows its slider,
 * the sound slider plays TestSound at the chosen volume, the buttons move between scenes, and the
 * volumes are kept when the title opens again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 1: the title screen.</summary>
public class TitleTests : GameTest
{
    [Fact]
    public void SlidersSetTheVolumesAndTheSoundSliderPlaysTheTestSound()
    {
        // A fifth of a second lets the title music start.
        Seconds(0.2f);
        Assert.Equal("TitleMusic", Music().clip.name);
        Assert.Equal(1f, Music().volume);
        Play.Run("slider music 0.3");
        // The playing music takes the new volume on the next frame; the sound slider's effects are
        // checked with no frame run.
        Host.RunFrames(1);
        Assert.Equal(0.3f, AudioManager.Instance.MusicVolume);
        Assert.Equal(0.3f, Music().volume);
        Play.Run("slider sound 0.6");
        Assert.Equal(0.6f, AudioManager.Instance.SoundVolume);
        (AudioClip clip, float volume) = Assert.Single(Sounds());
        Assert.Equal(("TestSound", 0.6f), (clip.name, volume));
    }

    [Fact]
    public void PlayOpensTheGameMenuOpensTheTitleEvenWithoutSlidersAndExitQuits()
    {
        Play.Run("click Play");
        Host.RunFrames(1);
        Assert.Equal("GameScene", SceneName());
        // LoseScene is loaded directly, and Menu must still bring back the title from there.
        SceneManager.LoadScene("LoseScene");
        Host.RunFrames(2);
        Assert.Equal("LoseMusic", Music().clip.name);
        Play.Run("click Menu");
        Host.RunFrames(1);
        Assert.Equal("TitleScene", SceneName());
        Play.Run("click Exit");
        // Exit only sets Host.QuitRequested, so the test process goes on.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void BackOnTheTitleTheSlidersShowTheKeptVolumesWithoutPlayingTheTestSound()
    {
        Play.Run("slider music 0.3");
        Play.Run("slider sound 0.6");
        Play.Run("click Play");
        Host.RunFrames(1);
        SceneManager.LoadScene("TitleScene");
        // Two frames let the title load and run its first frame.
        Host.RunFrames(2);
        Assert.Equal(0.3f, Scenes.MusicSlider.value);
        Assert.Equal(0.6f, Scenes.SoundSlider.value);
        // Still only the one earlier sound, so putting the kept volumes back on the sliders plays
        // nothing.
        Assert.Single(Sounds());
    }
}
