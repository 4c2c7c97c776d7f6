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
        Play.Open(level);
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

    /// <summary>Plays the level with a short way to its boss and no waves; the boss once it is there.</summary>
    protected static T ToBoss<T>(int level, Action setup = null) where T : Boss
    {
        PlayLevel(level);
        Scenes.Levels[level].LevelLength = 10;
        Scenes.Levels[level].LevelEnemyData.Clear();
        setup?.Invoke();
        Assert.True(Until(() => All<T>().Any(), 4));
        Host.RunFrames(1);
        return All<T>().Single();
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

    /// <summary>Holds the Vertical axis toward a height, as a player would; true once there.</summary>
    protected static bool Steer(float y)
    {
        float gap = y - Ship().transform.position.y;
        Host.SetAxis("Vertical", Math.Abs(gap) < 0.3f ? 0 : Math.Sign(gap));
        return Math.Abs(gap) < 0.3f;
    }

    /// <summary>Sets a serialized field on the prefab's components of that type, root and parts.</summary>
    protected static void Set<T>(string prefab, string field, object value) where T : Component
    {
        Transform root = Scenes.Prefabs[prefab].transform;
        foreach (Transform part in Enumerable.Range(0, root.childCount).Select(root.GetChild).Prepend(root))
        {
            if (part.GetComponent<T>() != null)
            {
                Host.SetField(part.GetComponent<T>(), field, value);
            }
        }
    }

    /// <summary>Keeps only the named enemy's wave in the level, from position 0.</summary>
    protected static EnemyData OnlyWave(int level, string enemy)
    {
        Scenes.Levels[level].LevelEnemyData.RemoveAll(wave => wave.enemyPrefab.name != enemy);
        EnemyData data = Scenes.Levels[level].LevelEnemyData.Single();
        data.startDistance = 0;
        return data;
    }

    protected static Player Ship()
    {
        return All<Player>().SingleOrDefault();
    }

    protected static float Health()
    {
        return Scenes.HealthBars[1].sizeDelta.x / Scenes.HealthBars[0].sizeDelta.x;
    }

    protected static float Goo()
    {
        return Scenes.GooBars[1].sizeDelta.x / Scenes.GooBars[0].sizeDelta.x;
    }

    protected static int Lives()
    {
        return Scenes.LifeIcons.Count(icon => icon.activeSelf);
    }

    protected static GameObject Drop(string prefab, Vector3 position)
    {
        return Object.Instantiate(Scenes.Prefabs[prefab], position, Quaternion.identity);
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
