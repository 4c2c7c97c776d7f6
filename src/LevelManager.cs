/*
 * Runs the side-scrolling level loop. The single active instance builds a strip of background
 * tiles, then each frame advances a distance counter, spawns enemies from the current LevelData,
 * drops powerups at set distances and starts the boss once LevelLength is reached. Play moves
 * between transition, normal scrolling, waiting for the boss, boss fight and respawn, tracked by
 * separate flags that gate the counter and the spawn timer. BossEntered and NextLevel are called
 * from outside to move on; NextLevel reloads state through SetupData. KillPlayer clears enemies
 * and bosses, spends a life and starts a timed respawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

[CreateAssetMenu(menuName = "Asset/LevelList")]
class LevelList : ScriptableObject
{
/// <summary>
/// Levels in play order; NextLevel walks this list by index and wraps around.
/// </summary>
public List<LevelData> levels;
}

internal class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first LevelManager to start; later ones disable themselves.
    /// </summary>
    private static LevelManager _instance;
	public LevelList levelList;
    public static LevelManager Instance { get { return _instance; } }
    public int PlayerLives = 3;

    [SerializeField]
    private GameObject tilesPrefab;
	[SerializeField]
	private GameObject bossExplosion;
    [SerializeField]
    private LevelData level;
	/// <summary>
	/// While true, distance does not advance and no enemies spawn; elapsedTransition counts toward
	/// level.transitionTime.
	/// </summary>
	bool inTransition = true;
	/// <summary>
	/// Seconds between the player's death and the new ship appearing.
	/// </summary>
	float respawnTime=7f;

    [SerializeField]
    private GameObject playerPrefab;

    [SerializeField]
    private int levelNum;
	bool inBossFight=false;
	bool waitingForBoss=false;
	bool inRespawn=false;

	float enemySpawnTime=0f;
    float elapsedTransition=0f;
    /// <summary>
    /// Distance travelled in the current level, compared with LevelLength, enemy windows and
    /// powerup positions.
    /// </summary>
    float levelPosition=0f;

    /// <summary>
    /// Background tiles are reused in a loop rather than created and destroyed as they scroll.
    /// </summary>
    GameObject[] tilesInUse;

	float tileMinX=0;
	/// <summary>
	/// Distance of the last powerup spawn; only powerups placed beyond it can spawn.
	/// </summary>
	float lastPowerupPosition=0;

	/// <summary>
	/// Captured in KillPlayer so the new ship appears where the old one died.
	/// </summary>
	Vector3 playerLastPosition;

	// Use this for initialization
	private void Start ()
	{
		// A second manager stops updating so the tiles and level flow run only once.
		if (_instance != null)
		{
			enabled = false;
			return;
		}
		_instance = this;

        float worldWidth = Camera.main.BoundsMax().x - Camera.main.BoundsMin().x;
        // Tiles are 10 units wide; 4 spares cover the edges while wrapping. Example: a 17.8-wide
        // view gives 1 + 4 = 5 tiles.
        int tilesNeeded = (int)(worldWidth / 10);
        tilesNeeded += 4;
        float worldCenterX = Camera.main.BoundsMin().x + worldWidth / 2;
        // setup tiles;
        float worldCenterY = (Camera.main.BoundsMin().y + Camera.main.BoundsMax().y) / 2;
        tilesInUse = new GameObject[tilesNeeded];

        // The tile strip is centred on the camera; with 5 tiles and centre 0 the first tile sits
        // at -25.
        float startingPoint = worldCenterX - tilesNeeded / 2f * 10;

		// A tile is recycled once its position passes this left threshold.
		tileMinX = startingPoint - 0.5f;

        for (int i = 0; i < tilesNeeded; i++)
        {
            tilesInUse[i] = Instantiate(tilesPrefab, new Vector3(startingPoint, worldCenterY), Quaternion.identity);
            startingPoint += 10;
        }
	}

	/// <summary>
	/// Loads levelList.levels[levelNum] and resets all progress and flags, so it serves both the
	/// first level and NextLevel.
	/// </summary>
	void SetupData()
	{
        level = levelList.levels[levelNum];
        levelPosition = 0;
        lastPowerupPosition = 0;
        inTransition = true;
        elapsedTransition = 0;
        inBossFight = false;
		waitingForBoss = false;
        enemySpawnTime = Random.Range(level.minEnemySpawnTime, level.maxEnemySpawnTime);
        AudioManager.Instance.PlayMusic(level.levelMusic, true, 3);
        // Sprites are only assigned when tiles have none, i.e. on first setup; on later levels new
        // sprites appear only as tiles wrap.
        if (tilesInUse[0].GetComponent<SpriteRenderer>().sprite == null)
        {
            for (int i = 0; i < tilesInUse.Length; i++)
            {
                SpriteRenderer background = tilesInUse[i].GetComponent<SpriteRenderer>();
                int tileNumber = Random.Range(0, level.BackgroundTiles.Length);
                background.sprite = level.BackgroundTiles[tileNumber];
            }
        }
	}

	// Update is called once per frame
	void Update ()
	{
        // Setup runs lazily on the first frame while no level is assigned.
        if (level == null)
        {
            SetupData();
        }

		// During respawn only the timer runs; the early return skips scrolling, spawning and tile
		// movement.
		if(inRespawn)
		{
			elapsedTransition += Time.deltaTime;
			if(elapsedTransition >= respawnTime)
			{
				elapsedTransition = 0f;
				inRespawn = false;
				inTransition = true;
				// reset level position, but keep it at a 100 unit spot
				levelPosition = Mathf.FloorToInt(levelPosition / 100f) * 100f;
				Instantiate(playerPrefab, playerLastPosition, Quaternion.identity);
			}
			return;
		}
		
        if (!inTransition && !waitingForBoss && !inBossFight && !inRespawn)
        {
            // Distance grows only during normal scrolling, at DistancePerSecond units per second.
            levelPosition += level.DistancePerSecond * Time.deltaTime;
        }
        // waitingForBoss is set at once, so the boss is spawned only once per level.
        if (!inTransition && !waitingForBoss && !inBossFight && !inRespawn && levelPosition >= level.LevelLength)
        {
            waitingForBoss=true;
            AudioManager.Instance.PlayMusic(level.bossMusic, true, 4);
            Instantiate(level.Boss.bossPrefab);
        }
        if (inTransition)
        {
            // The transition timer and the enemy timer never run in the same frame.
            elapsedTransition += Time.deltaTime;
        }
        else if (!inBossFight && !waitingForBoss)
        {
            enemySpawnTime -= Time.deltaTime;
        }
        // The transition ends after level.transitionTime seconds, after which normal scrolling
        // resumes.
        if (inTransition && elapsedTransition >= level.transitionTime)
        {
            inTransition = false;
            elapsedTransition = 0f;
        }
        // Enemies spawn only during normal scrolling once the random interval has run out.
        if (enemySpawnTime < 0 && !inRespawn && !waitingForBoss && !inBossFight && !inTransition)
        {
            List<int> possibleEnemies = new List<int>();
            for (int i = 0; i < level.LevelEnemyData.Count; i++)
            {
                // Both window ends are inclusive; each enemy type whose window contains the
                // current distance is an equal candidate.
                if (levelPosition >= level.LevelEnemyData[i].startDistance && levelPosition <= level.LevelEnemyData[i].endDistance)
                {
                    possibleEnemies.Add(i);
                }
            }

            if (possibleEnemies.Count > 0)
            {
                int enemyNumber = possibleEnemies[Random.Range(0, possibleEnemies.Count)];
                GameObject enemyObject = Instantiate(level.LevelEnemyData[enemyNumber].enemyPrefab);
                Enemy enemy = enemyObject.GetComponent<Enemy>();
                enemy.Setup(level.LevelEnemyData[enemyNumber]);
            }
            // The timer is re-rolled even when no type was in range, so spawns retry after another
            // interval.
            enemySpawnTime = Random.Range(level.minEnemySpawnTime, level.maxEnemySpawnTime);
        }

        for (int i = 0; i < tilesInUse.Length; i++)
        {
            // Tiles keep scrolling during transitions and boss fights, even though distance stops.
            tilesInUse[i].transform.position = new Vector3(tilesInUse[i].transform.position.x - level.DistancePerSecond * Time.deltaTime, tilesInUse[i].transform.position.y);
            if (tilesInUse[i].transform.position.x < tileMinX)
            {
                // A tile that passed tileMinX jumps ahead by the whole strip length (tile count ×
                // 10) and gets a fresh random sprite.
                tilesInUse[i].transform.position = new Vector3(tilesInUse[i].transform.position.x + tilesInUse.Length * 10, tilesInUse[i].transform.position.y);
                SpriteRenderer background = tilesInUse[i].GetComponent<SpriteRenderer>();
                int tileNumber = Random.Range(0, level.BackgroundTiles.Length);
                background.sprite = level.BackgroundTiles[tileNumber];
            }
        }

        foreach (LevelData.PowerupData power in level.LevelPowerups)
        {
            // A powerup spawns as distance passes its position, provided that position lies beyond
            // the previous spawn point.
            if (power.levelPosition > lastPowerupPosition && power.levelPosition <= levelPosition)
            {
                // It spawns one unit right of the view, at a random height at least 1.5 units
                // inside the top and bottom.
                float powerY = Random.Range(Camera.main.BoundsMin().y + 1.5f, Camera.main.BoundsMax().y - 1.5f);
                float powerX = Camera.main.BoundsMax().x + 1;
                Instantiate(power.powerupPrefab, new Vector3(powerX, powerY), Quaternion.identity);
                // Recording the current distance, not the powerup's own position, stops it from
                // spawning again on later frames.
                lastPowerupPosition = levelPosition;
            }
        }

	}

    public float ProgressPercent()
    {
        if(level == null)
		{
			return 0f;
		}
        // Example: 250 of a 1000-long level gives 0.25; the clamp holds it at 1 while waiting for
        // or fighting the boss.
        return Mathf.Clamp01(levelPosition/level.LevelLength);
    }

    public void BossEntered()
    {
        // Switches from waiting to fighting once the boss reports it has arrived; scrolling and
        // enemy spawns stay stopped.
        waitingForBoss=false;
        inBossFight = true;
    }

    public void NextLevel()
    {
        levelNum++;
        // Wraps to the first level after the last. Example: with 3 levels, index 2 becomes 0.
        levelNum %= levelList.levels.Count;
        SetupData();
    }

	public void KillBoss(Transform location)
	{
		// The explosion is optional here; without a prefab the call does nothing.
		if(bossExplosion)
		{
			Instantiate(bossExplosion, location.position, Quaternion.identity);
		}
	}
	
	public void KillPlayer(GameObject player)
	{
		// The position is stored before Destroy so the respawn can reuse it.
		playerLastPosition = player.transform.position;

        AudioManager.Instance.PlaySound(AudioManager.Instance.BossDeath);
		Destroy(player);
		Enemy[] enemies;

		// Every instance of each listed enemy and boss type is removed so the respawn starts
		// clear.
		enemies = FindObjectsOfType<Bitesy>();
		foreach(Enemy obj in enemies)
		{
			Destroy(obj.gameObject);
		}
		enemies = FindObjectsOfType<Bugger>();
		foreach (Enemy obj in enemies)
		{
			Destroy(obj.gameObject);
		}

		enemies = FindObjectsOfType<GloppyJoe>();
		foreach (Enemy obj in enemies)
		{
			Destroy(obj.gameObject);
		}

		enemies = FindObjectsOfType<SpecialBitesy>();
		foreach (Enemy obj in enemies)
		{
			Destroy(obj.gameObject);
		}
		enemies = FindObjectsOfType<SpecialGloppyJoe>();
		foreach (Enemy obj in enemies)
		{
			Destroy(obj.gameObject);
		}


		Boss[] bosses;
		bosses = FindObjectsOfType<GoopKing>();
		foreach(Boss obj in bosses)
		{
			Destroy(obj.gameObject);
		}
		bosses = FindObjectsOfType<Betzy>();
		foreach(Boss obj in bosses)
		{
			Destroy(obj.gameObject);
		}
		bosses = FindObjectsOfType<TrashTalk>();
		foreach(Boss obj in bosses)
		{
			Destroy(obj.gameObject);
		}

		Instantiate(bossExplosion, playerLastPosition, Quaternion.identity);

        PlayerLives--;
        // Losing happens when the count goes below zero. Starting from 3, that is the fourth
        // death.
        if (PlayerLives < 0)
        {
            SceneManager.LoadScene("LoseScene");
        }

        // Respawn state overrides the other flags; Update counts respawnTime before the next ship
        // appears.
        inRespawn = true;
        inBossFight = false;
        inTransition = false;
        waitingForBoss = false;
        elapsedTransition = 0;
	}
}
