/*
 * Periodically rolls to spawn a SpecialBitesy at a spawn point. A missile hit makes it flash red
 * and pauses spawning, and after three hits it flashes until it is destroyed. Update advances the
 * single elapsedTime before dispatching, so every state reads the same timer, and each transition
 * resets it.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    private enum SpawnerState
    {
        Spawning,
        Hit,
        Dying
    }

    [SerializeField] private GameObject toBeSpawned;
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private float spawnDelay = 1.5f;
    [SerializeField] private float spawnChance = 0.6f;
    private float elapsedTime;
    private readonly float flashTime = 2;
    private float currentHealth = 3;
    private SpawnerState state = SpawnerState.Spawning;
    private SpriteRenderer renderer;

    // Start is called before the first frame update
    private void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        elapsedTime += Time.deltaTime;
        switch (state)
        {
            case SpawnerState.Spawning:
                Spawn();
                break;
            case SpawnerState.Hit:
                HitFlash();
                break;
            case SpawnerState.Dying:
                DieFlash();
                break;
        }
    }

    private void DieFlash()
    {
        Flash();

        if (elapsedTime >= flashTime) Destroy(gameObject);
    }

    private void HitFlash()
    {
        Flash();

        if (elapsedTime >= flashTime)
        {
            renderer.color = Color.white;
            elapsedTime = 0;
            state = SpawnerState.Spawning;
        }
    }

    private void Flash()
    {
        // PingPong runs from 0 to 1 and back over two seconds, so flashTime 2 is one
        // white-red-white cycle.
        var t = Mathf.PingPong(elapsedTime, 1f);
        renderer.color = Color.Lerp(Color.white, Color.red, t);
    }

    private void Spawn()
    {
        // The spawned prefab must carry SpecialBitesy, whose Setup places it at the spawn point.
        if (elapsedTime >= spawnDelay)
        {
            //roll chance
            if (Random.Range(0f, 1f) < spawnChance) Instantiate(toBeSpawned, spawnPoint.position, Quaternion.identity).GetComponent<SpecialBitesy>().Setup(spawnPoint.position.x, spawnPoint.position.y);

            //reset timer
            elapsedTime = 0;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Missile.Tag)
        {
            Destroy(collision.gameObject);

            AudioManager.Instance.PlaySound(AudioManager.Instance.EnemyHit);

            // Resetting the timer makes each hit restart the flash. Hits while dying keep the
            // spawner in Dying and restart its two seconds.
            elapsedTime = 0;
            currentHealth--;

            if (currentHealth <= 0)
                state = SpawnerState.Dying;
            else
                state = SpawnerState.Hit;
        }
    }
}
