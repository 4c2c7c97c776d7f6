/*
 * Per-level settings asset read by LevelManager: scroll speed and length, music, enemy spawn
 * interval and types, timed powerups, boss and background sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Asset/LevelData")]
public class LevelData : ScriptableObject
{
    public float transitionTime;
    /// <summary>
    /// Compared against LevelManager's distance counter; reaching it triggers the boss.
    /// </summary>
    public int LevelLength;
    public float DistancePerSecond; // How fast the scrolling is per level
    public AudioClip levelMusic;
    public AudioClip bossMusic;
    public float minEnemySpawnTime, maxEnemySpawnTime;
    public List<EnemyData> LevelEnemyData;
    public List<PowerupData> LevelPowerups;
    public BossData Boss;

    public Sprite[] BackgroundTiles;

    [System.Serializable]
    public struct PowerupData
    {
        /// <summary>
        /// Distance along the level at which LevelManager spawns this powerup, in the same units as
        /// LevelLength.
        /// </summary>
        public int levelPosition;
        public GameObject powerupPrefab;
    }
}
