// The start's part of the editor: the scenes, prefabs and level data that the Unity editor would
// hold for the game, built in code with blank sprites and clips. It adds no game logic: the
// scripts' serialized fields are set by name, as the engine's scene loader does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the prefabs, the three levels and one builder per scene, and keeps the pieces the
/// screen line and the slider commands read. Register must run before any scene loads: it refills
/// Prefabs and Levels and gives Host a builder for TitleScene, GameScene and LoseScene, which runs
/// again at every load of that scene and makes fresh objects, while the prefabs made once here are
/// shared by every load. Every component is attached through Add, which sets serialized fields by
/// name with Host.SetField, so a field name that no longer exists throws MissingFieldException
/// while the scene is built. The HUD fields are set again at each GameScene build, and the sliders
/// at each TitleScene build.
/// </summary>
internal static class Scenes
{
    /// <summary>
    /// Used both as the player prefab's layer and as the bit in playerMask (1 &lt;&lt; 8 = 256);
    /// the Raycast stub tests layerMask &amp; (1 &lt;&lt; layer), so the two must stay the same
    /// number.
    /// </summary>
    public const int PlayerLayer = 8;

    internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Null until Register runs; the position in this list, not the number given to Level, is the
    /// level index, so index 0 is the level whose clips are named Level1Music and Level1BossMusic.
    /// </summary>
    internal static List<LevelData> Levels;

    // What the screen line reads; a piece of a scene that is gone compares equal to null.
    internal static Slider MusicSlider, SoundSlider, Progress;
    /// <summary>
    /// Index 0 is the background bar and index 1 the bar its script sizes; the screen line divides
    /// the second width by the first, so a bar of 100 over 200 shows 0.50.
    /// </summary>
    internal static RectTransform[] HealthBars, GooBars;
    internal static GameObject[] LifeIcons;

    /// <summary>Makes the prefabs and levels and registers the three scenes; levelNum is the level GameScene starts on.</summary>
    public static void Register(int levelNum)
    {
        // Cleared so that only the prefabs of this call remain after a second Register.
        Prefabs.Clear();
        // Each prefab is made before the Add that passes it as a field value, so the missile and
        // goop come first for the player and enemies.
        GameObject missile = Prefab("Missile", Missile.Tag, 0.2f);
        Add<Missile>(missile);
        GameObject goop = Prefab("Goop", EnemyMissile.Tag, 0.3f);
        Add<Goop>(goop);
        GameObject tile = Prefab("Tile");
        GameObject explosion = Prefab("Explosion");
        GameObject goopBGone = Prefab("GoopBGone", "Untagged", 0.5f);
        Add<GoopBGone>(goopBGone);

        GameObject player = Prefab("Player", Player.Tag, 0.5f);
        // Puts the player on the layer that playerMask selects, so the Bitesy raycasts can find
        // it.
        player.layer = PlayerLayer;
        // The in-scene player is instantiated without a position, so it starts at this (0, 1).
        player.transform.position = new Vector3(0, 1);
        // Ten child spots: x runs from -0.5 to 0.4 in steps of 0.1, and y cycles through -0.2, 0
        // and 0.2 as i % 3 - 1 gives -1, 0, 1; for i = 4 that is (-0.1, 0). Being children of the
        // player, they are remapped to the copy's own spots when it is instantiated.
        List<GameObject> goopSpots = Enumerable.Range(0, 10).Select(i => Make("GoopSpot", -0.5f + 0.1f * i, 0.2f * (i % 3 - 1), player)).ToList();
        Add<Player>(player, "PlayerSprites", Sprites("ShipUp", "ShipLevel", "ShipDown"),
            "bulletSpawnPoint", Make("BulletSpawn", 0.8f, 0, player).transform, "Bullet", missile,
            "VerticalAxis", "Vertical", "HorizontalAxis", "Horizontal", "FireAxis", "Fire1", "SpecialAxis", "Fire2",
            "unusedGoopSpots", goopSpots, "GoopPrefab", goop);

        LayerMask playerMask = 1 << PlayerLayer;
        GameObject bitesy = Prefab("Bitesy", Enemy.Tag, 0.5f);
        Add<Bitesy>(bitesy, "playerLayerMask", playerMask, "AnimFrames", Sprites("Bitesy1", "Bitesy2"));
        GameObject bugger = Prefab("Bugger", Enemy.Tag, 0.5f);
        Add<Bugger>(bugger, "AnimFrames", Sprites("Bugger1", "Bugger2"),
            "goopSpawnPoint", Make("GoopSpawn", 0, -0.6f, bugger).transform, "goop", goop);
        GameObject gloppyJoe = Prefab("GloppyJoe", Enemy.Tag, 0.5f);
        Add<GloppyJoe>(gloppyJoe, "IdleFrame", new Sprite("GloppyIdle"), "SpitFrame", new Sprite("GloppySpit"), "PunchFrame", new Sprite("GloppyPunch"),
            "goopSpawnPoint", Make("GoopSpawn", -0.6f, 0, gloppyJoe).transform, "goop", goop);

        GameObject kingGoop = Prefab("GoopKingGoop", EnemyMissile.Tag, 0.3f);
        Add<GoopKingGoop>(kingGoop);
        GameObject laser = Prefab("Laser");
        // The king's body, arms and eye are children made with Part, so they are copied with it,
        // and contacts between colliders of one hierarchy are skipped.
        GameObject goopKing = Prefab("GoopKing", "Untagged", 1.5f);
        Add<GoopKing>(goopKing);
        Add<GoopKingBody>(Part("Body", goopKing, 0, 0), "mainBody", new Sprite("KingBody"), "droopyBody", new Sprite("KingDroop"));
        GameObject arms = Part("Arms", goopKing, 0, -0.5f);
        Add<GoopKingArms>(arms, "goopSpawnPoint", Make("GoopSpawn", -1.5f, 0, arms).transform, "goopPrefab", kingGoop,
            "normalArm", new Sprite("ArmNormal"), "upArm", new Sprite("ArmUp"), "flingArm", new Sprite("ArmFling"));
        GameObject eye = Part("Eye", goopKing, -0.5f, 0.8f);
        Add<GoopKingEye>(eye, "eyeOpen", new Sprite("EyeOpen"), "eyeClose", new Sprite("EyeClose"), "eyeAttack", new Sprite("EyeAttack"),
            "laserPrefab", laser, "laserSpawnPoint", Make("LaserSpawn", -1, 0, eye).transform);

        GameObject specialBitesy = Prefab("SpecialBitesy", Enemy.Tag, 0.5f);
        Add<SpecialBitesy>(specialBitesy, "playerLayerMask", playerMask, "AnimFrames", Sprites("Bitesy1", "Bitesy2"));
        GameObject betzy = Prefab("Betzy", "Untagged", 1.5f);
        Add<Betzy>(betzy);
        // Two spawners at (-2, 1.5) and (-2, -1.5) from Betzy; Part gives them no collider, so
        // each gets its own of radius 0.5.
        foreach (float y in new[] { 1.5f, -1.5f })
        {
            GameObject spawner = Part("Spawner", betzy, -2, y);
            Add<CircleCollider2D>(spawner, "radius", 0.5f);
            Add<Spawner>(spawner, "toBeSpawned", specialBitesy, "spawnPoint", Make("SpawnPoint", -0.6f, 0, spawner).transform);
        }

        GameObject specialGloppyJoe = Prefab("SpecialGloppyJoe", Enemy.Tag, 0.5f);
        Add<SpecialGloppyJoe>(specialGloppyJoe, "IdleFrame", new Sprite("GloppyIdle"), "SpitFrame", new Sprite("GloppySpit"), "PunchFrame", new Sprite("GloppyPunch"),
            "goopSpawnPoint", Make("GoopSpawn", -0.6f, 0, specialGloppyJoe).transform, "goop", goop);
        GameObject trashTalk = Prefab("TrashTalk", "Untagged", 1.5f);
        Add<TrashTalk>(trashTalk, "ClosedFrame", new Sprite("TrashClosed"), "OpenFrame", new Sprite("TrashOpen"),
            "BlinkFrame", new Sprite("TrashBlink"), "ThrowFrame", new Sprite("TrashThrow"),
            "throwPosition", Make("ThrowPosition", -1.5f, 0, trashTalk).transform, "GloppyJoes", specialGloppyJoe);

        // The levels differ only in their boss and in where their waves start: level 1 starts them
        // at 0, 30 and 60, level 3 all at 0.
        Levels = new List<LevelData>
        {
            Level(1, goopBGone, goopKing, Wave(bitesy, 0, 100), Wave(bugger, 30, 100), Wave(gloppyJoe, 60, 100)),
            Level(2, goopBGone, betzy, Wave(bitesy, 0, 100), Wave(bugger, 0, 100), Wave(gloppyJoe, 40, 100)),
            Level(3, goopBGone, trashTalk, Wave(bitesy, 0, 100), Wave(bugger, 0, 100), Wave(gloppyJoe, 0, 100)),
        };
        // One LevelList instance is handed to every GameScene build.
        LevelList levelList = new LevelList { levels = Levels };

        Host.RegisterScene("TitleScene", () =>
        {
            MainCamera();
            Add<AudioManager>(Make("AudioManager"), "GoopHit", Clip("GoopHit"), "MinionDeath", Clip("MinionDeath"),
                "BossDeath", Clip("BossDeath"), "EnemyHit", Clip("EnemyHit"), "ShipShoot", Clip("ShipShoot"),
                "BossLaserCharge", Clip("BossLaserCharge"), "BossLaser", Clip("BossLaser"));
            // Kept for the slider command; a later TitleScene load replaces them with its new
            // sliders.
            MusicSlider = Add<Slider>(Make("MusicSlider"));
            SoundSlider = Add<Slider>(Make("SoundSlider"));
            Add<TitleManager>(Make("TitleManager"), "musicVolume", MusicSlider, "soundVolume", SoundSlider,
                "TitleMusic", Clip("TitleMusic"), "TestSound", Clip("TestSound"));
        });
        Host.RegisterScene("GameScene", () =>
        {
            MainCamera();
            // levelNum is captured from Register, so every load of GameScene starts on that same
            // level.
            Add<LevelManager>(Make("LevelManager"), "levelList", levelList, "tilesPrefab", tile,
                "bossExplosion", explosion, "playerPrefab", player, "levelNum", levelNum);
            // The copy starts at the prefab's position, and renaming drops the "(Clone)" suffix
            // that Instantiate adds.
            Object.Instantiate(player).name = "Player";
            HealthBars = Meter<HealthMeter>("HealthMeter");
            GooBars = Meter<GoopMeter>("GoopMeter");
            // Three icons; the screen line counts the active ones as lives.
            LifeIcons = new[] { Make("Life1"), Make("Life2"), Make("Life3") };
            Add<LivesMeter>(Make("LivesMeter"), "Lives", LifeIcons);
            Progress = Add<Slider>(Make("ProgressSlider"));
            Add<ShipProgress>(Make("ShipProgress"), "slider", Progress);
        });
        Host.RegisterScene("LoseScene", () =>
        {
            MainCamera();
            // This TitleManager gets only its music, so its two slider fields keep their defaults.
            Add<TitleManager>(Make("TitleManager"), "TitleMusic", Clip("LoseMusic"));
        });
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent, or world
    /// coordinates when there is none.
    /// </summary>
    private static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields from name and value pairs.</summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        // Fields come as name and value pairs, so an odd count runs past the end of the array at
        // fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.SetField(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    /// <summary>A prefab with a blank sprite, and a collider when it is given a radius.</summary>
    private static GameObject Prefab(string name, string tag = "Untagged", float radius = 0)
    {
        // A prefab stays out of the scene, and so do the children that Make and Part later put
        // under it.
        GameObject go = Host.MakePrefab(new GameObject(name));
        go.tag = tag;
        Add<SpriteRenderer>(go);
        // A radius of 0 gives no collider, as with the tile, explosion and laser prefabs.
        if (radius > 0)
        {
            Add<CircleCollider2D>(go, "radius", radius);
        }
        Prefabs[name] = go;
        return go;
    }

    private static GameObject Part(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, x, y, parent);
        Add<SpriteRenderer>(go);
        return go;
    }

    private static Sprite[] Sprites(params string[] names)
    {
        return names.Select(name => new Sprite(name)).ToArray();
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip(name, 1f);
    }

    private static EnemyData Wave(GameObject prefab, float start, float end)
    {
        // Every wave shares the same x range and ends at 100, the LevelLength that Level gives
        // every level.
        return new EnemyData { enemyPrefab = prefab, startDistance = start, endDistance = end, xStartMin = 11, xStartMax = 12 };
    }

    private static LevelData Level(int number, GameObject powerup, GameObject boss, params EnemyData[] waves)
    {
        return new LevelData
        {
            transitionTime = 2, LevelLength = 100, DistancePerSecond = 10,
            levelMusic = Clip($"Level{number}Music"), bossMusic = Clip($"Level{number}BossMusic"),
            minEnemySpawnTime = 1, maxEnemySpawnTime = 2, LevelEnemyData = waves.ToList(),
            LevelPowerups = new List<LevelData.PowerupData> { new LevelData.PowerupData { levelPosition = 50, powerupPrefab = powerup } },
            Boss = new BossData { bossPrefab = boss },
            BackgroundTiles = Sprites($"Level{number}TileA", $"Level{number}TileB", $"Level{number}TileC"),
        };
    }

    private static void MainCamera()
    {
        // Each scene builds its own camera because the previous scene's objects are destroyed on
        // load.
        Add<Camera>(Make("Main Camera", 0, 1), "orthographic", true, "orthographicSize", 5.5f);
    }

    /// <summary>A HUD meter: its background bar and the bar its script sizes, both 200 wide.</summary>
    private static RectTransform[] Meter<T>(string name) where T : Component
    {
        GameObject meter = Make(name);
        // Both bars start 200 by 20, so each meter first shows 1.00 until its script resizes the
        // second bar.
        RectTransform[] bars = { Add<RectTransform>(Make("Background", 0, 0, meter), "sizeDelta", new Vector2(200, 20)),
            Add<RectTransform>(Make("Bar", 0, 0, meter), "sizeDelta", new Vector2(200, 20)) };
        Add<T>(meter, "background", bars[0].gameObject, "meter", bars[1].gameObject);
        return bars;
    }
}
