// The start: a short console program that does the Unity engine's and editor's part for the game.
// It registers the scenes of Scenes.cs, loads TitleScene and reads commands from standard input:
//   frames N             run N frames, then print one line of what the screen shows
//   axis NAME VALUE      hold an input axis (Horizontal, Vertical, Fire1, Fire2) at VALUE
//   click NAME           press a title screen button: Play, Menu or Exit
//   slider music|sound V drag a title screen slider
// An optional argument is the level that GameScene starts on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

internal static class Play
{
    private static void Main(string[] args)
    {
        int level = args.Length == 0 ? 0 : int.TryParse(args[0], out int given) ? given : -1;
        if (!Open(level))
        {
            Console.WriteLine("levels: 0 to {0}", Scenes.Levels.Count - 1);
            return;
        }
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            if (output != null)
            {
                Console.WriteLine(output);
            }
        }
    }

    /// <summary>Registers the scenes, with GameScene starting on the given level, and opens the title screen;
    /// false, with nothing opened, when the start builds no such level.</summary>
    internal static bool Open(int level)
    {
        Scenes.Register(level);
        if (level < 0 || level >= Scenes.Levels.Count)
        {
            return false;
        }
        // One frame loads the title screen, the next starts it.
        SceneManager.LoadScene("TitleScene");
        Host.RunFrames(2);
        return true;
    }

    /// <summary>Carries out one command; returns what to print, or null.</summary>
    internal static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                return null;
            case "frames" when words.Length == 2 && int.TryParse(words[1], out int frames):
                Host.RunFrames(frames);
                return ScreenLine();
            case "axis" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float axisValue):
                Host.SetAxis(words[1], axisValue);
                return null;
            case "click" when words.Length == 2 && new[] { "Play", "Menu", "Exit" }.Contains(words[1]):
                TitleManager titleManager = Object.FindObjectOfType<TitleManager>();
                if (titleManager == null)
                {
                    return "no buttons on this screen";
                }
                typeof(TitleManager).GetMethod(words[1]).Invoke(titleManager, null);
                return null;
            case "slider" when words.Length == 3 && (words[1] == "music" || words[1] == "sound")
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float sliderValue):
                Slider slider = words[1] == "music" ? Scenes.MusicSlider : Scenes.SoundSlider;
                if (slider == null)
                {
                    return "no sliders on this screen";
                }
                slider.value = sliderValue;
                return null;
            default:
                return "commands: frames N | axis NAME VALUE | click Play|Menu|Exit | slider music|sound VALUE";
        }
    }

    /// <summary>The scene, the HUD, what flies, and the music with its volume.</summary>
    internal static string ScreenLine()
    {
        List<string> parts = new List<string> { SceneManager.GetActiveScene().name };
        if (Scenes.Progress != null)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "progress {0:0.00} health {1:0.00} goo {2:0.00} lives {3}",
                Scenes.Progress.value, Fraction(Scenes.HealthBars), Fraction(Scenes.GooBars), Scenes.LifeIcons.Count(icon => icon.activeSelf)));
        }
        IEnumerable<Component> shown = Object.FindObjectsOfType<Player>().Cast<Component>()
            .Concat(Object.FindObjectsOfType<Boss>()).Concat(Object.FindObjectsOfType<Enemy>())
            .Concat(Object.FindObjectsOfType<GoopBGone>()).Concat(Object.FindObjectsOfType<Missile>())
            .Concat(Object.FindObjectsOfType<EnemyMissile>().Where(missile => missile.enabled));
        parts.Add(string.Join(" ", shown.Select(c => string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0}, {2:0.0})",
            c.gameObject.name.Replace("(Clone)", ""), c.transform.position.x, c.transform.position.y))));
        AudioSource music = Object.FindObjectsOfType<AudioSource>().FirstOrDefault(source => source.isPlaying);
        if (music != null)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "music {0} {1:0.00}", music.clip?.name, music.volume));
        }
        return string.Join(" | ", parts.Where(part => part.Length > 0));
    }

    private static float Fraction(RectTransform[] bars)
    {
        return bars[1].sizeDelta.x / bars[0].sizeDelta.x;
    }
}
