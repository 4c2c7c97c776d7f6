using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on the title screen of the start's scenes, in a clean world.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Open(0);
    }

    /// <summary>The title screen after its first frame, with GameScene set to start on the given level.</summary>
    protected static void Open(int level)
    {
        Host.Reset();
        Scenes.Register(level);
        SceneManager.LoadScene("TitleScene");
        Host.RunFrames(2);
    }

    /// <summary>Presses Play on the title screen; GameScene is loaded and starts on the next frame.</summary>
    protected static void PlayLevel(int level)
    {
        Open(level);
        Play.Run("click Play");
        Host.RunFrames(1);
    }

    protected static void Seconds(float seconds)
    {
        Host.RunFrames((int)Math.Round(seconds * 60));
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
        {
            Host.RunFrames(1);
        }
        return condition();
    }

    protected static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }

    protected static string SceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    protected static AudioSource Music()
    {
        return All<AudioSource>().Single(source => source.isPlaying);
    }

    protected static List<(AudioClip clip, float volume)> Sounds()
    {
        return All<AudioSource>().SelectMany(source => source.oneShots).ToList();
    }

    protected static int Played(AudioClip clip)
    {
        return Sounds().Count(sound => sound.clip == clip);
    }
}
