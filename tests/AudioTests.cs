/*
 * Drives the game with scripted input and frame steps and checks the AudioManager singleton: the
 * music slider sets the level music's target volume, one manager survives a scene load, and the
 * sound slider sets the volume of each sound.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 2: the audio manager.</summary>
public class AudioTests : GameTest
{
    [Fact]
    public void LevelMusicFadesInToTheMusicVolumeAndLoops()
    {
        Play.Run("slider music 0.5");
        Play.Run("click Play");
        Host.RunFrames(2);
        Assert.Equal("Level1Music", Music().clip.name);
        Assert.True(Music().loop);
        Assert.Equal(0f, Music().volume);
        Seconds(1.5f);
        // Near half of 0.5 after about 1.5 seconds and the full 0.5 by 3.1 seconds, so the fade
        // takes roughly three seconds and stops at its target.
        Assert.InRange(Music().volume, 0.2f, 0.3f);
        Seconds(1.6f);
        Assert.Equal(0.5f, Music().volume);
    }

    [Fact]
    public void ManagerOutlivesSceneLoadsAndASecondOneRemovesItself()
    {
        AudioManager first = AudioManager.Instance;
        Play.Run("click Play");
        Host.RunFrames(1);
        SceneManager.LoadScene("TitleScene");
        Host.RunFrames(1);
        Assert.True(first);
        Assert.Same(first, AudioManager.Instance);
        Assert.Same(first, All<AudioManager>().Single());
    }

    [Fact]
    public void SoundsPlayOnceAtTheSoundVolume()
    {
        Play.Run("slider sound 0.4");
        Play.Run("click Play");
        Play.Run("axis Fire1 1");
        Host.RunFrames(2);
        Assert.Equal((AudioManager.Instance.ShipShoot, 0.4f), Sounds().Last());
        Assert.Equal(1, Played(AudioManager.Instance.ShipShoot));
    }
}
