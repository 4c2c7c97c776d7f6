/*
 * Runs a boss that slides in from the right, then tracks the player's height along a fixed x while
 * cycling between closed, blinking, open and throwing poses. Start fixes the vertical range and
 * entry points from the main camera's bounds. Update adds the frame time to elapsedStateTime
 * before dispatching, and every state change resets it to 0. Each Throw launches one
 * SpecialGloppyJoe from throwPosition, and each player missile that hits costs one of 50 health,
 * ending in the boss's death, a sound and a call to NextLevel.
 */
using UnityEngine;

public class TrashTalk : Boss
{
    private enum TrashState
    {
        Entering,
        Closed,
        Open,
        Blink,
        Throw
    }

    [SerializeField] private Sprite ClosedFrame;
    [SerializeField] private Sprite OpenFrame;
    [SerializeField] private Sprite BlinkFrame;
    [SerializeField] private Sprite ThrowFrame;
    [SerializeField] private Transform throwPosition;
    [SerializeField] private GameObject GloppyJoes;

    private float yVelocity = 30.0f;
    private TrashState state;
    private float enterTime = 5.0f;
    private float blinkChance = 0.1f;
    private float openChance = 0.7f;
    private Player player;
    private float closeTime = 1.0f;
    private float blinkTime = 0.5f;
    private float openTime = 0.5f;
    private float throwTime = 1.0f;
    private float minY;
    private float maxY;
    private float y;
    private float startX;
    private float moveX;
    private float elapsedStateTime;
    private float currentHealth = 50;

    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>();
        // The boss keeps 2 units inside the vertical bounds and slides from BoundsMax x plus 2 to
        // BoundsMax x minus 2.
        minY = Camera.main.BoundsMin().y + 2;
        maxY = Camera.main.BoundsMax().y - 2;
        y = Random.Range(minY, maxY);
        startX = Camera.main.BoundsMax().x + 2;
        moveX = Camera.main.BoundsMax().x - 2;
        transform.position = new Vector3(startX, y);
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Added before dispatch, so on the first frame after a reset the timer equals exactly
        // Time.deltaTime.
        elapsedStateTime += Time.deltaTime;
        switch (state)
        {
            case TrashState.Entering:
                Enter();
                break;
            case TrashState.Closed:
                Closed();
                break;
            case TrashState.Blink:
                Blink();
                break;
            case TrashState.Open:
                Open();
                break;
            case TrashState.Throw:
                Throw();
                break;
        }

    }

    private void Throw()
    {
        spriteRenderer.sprite = ThrowFrame;
        // 0 plus this frame's deltaTime equals deltaTime exactly, so the spawn happens once, on
        // the first Throw frame.
        if (elapsedStateTime == Time.deltaTime)
        {
            GameObject go = Instantiate(GloppyJoes, throwPosition.position, Quaternion.identity);
            SpecialGloppyJoe gloppy = go.GetComponent<SpecialGloppyJoe>();
            // Passes the throw point so the thrown enemy starts there with a wave angle matched to
            // that height.
            gloppy.Setup(throwPosition.position.x, throwPosition.position.y);
        }

        if (elapsedStateTime > throwTime)
        {
            elapsedStateTime = 0;
            state = TrashState.Closed;
        }
    }

    private void Open()
    {
        spriteRenderer.sprite = OpenFrame;
        // The boss holds still while open; after openTime it moves to Throw.
        if (elapsedStateTime > openTime)
        {
            elapsedStateTime = 0;
            state = TrashState.Throw;
        }
    }

    private void Blink()
    {
        spriteRenderer.sprite = BlinkFrame;
        DoMove();
        if (elapsedStateTime > blinkTime)
        {
            elapsedStateTime = 0;
            state = TrashState.Closed;
        }
    }

    private void Closed()
    {
        spriteRenderer.sprite= ClosedFrame;
        DoMove();

        // After closeTime a 10% roll picks Blink; otherwise a second, independent 70% roll picks
        // Open, 63% overall, and in the remaining 27% the boss stays closed for another closeTime.
        if(elapsedStateTime > closeTime)
        {
            elapsedStateTime = 0;
            if(Random.Range(0f, 1f) < blinkChance)
            {
                state = TrashState.Blink;
            }
            else if (Random.Range(0f, 1f) < openChance)
            {
                state = TrashState.Open;
            }
        }
    }

    /// <summary>
    /// Moves y at yVelocity toward the player's height, but once within half a unit of it moves off
    /// again: up when in the lowest quarter of the range, down when in the top quarter, otherwise
    /// in a random direction chosen each frame. The result is clamped to minY..maxY and x stays at
    /// moveX. Example: minY -3, maxY 3 and y -2 give percent 1/6, below 0.25, so y rises.
    /// </summary>
    private void DoMove()
    {
        float playerMin = player.transform.position.y - 0.5f;
        float playerMax = player.transform.position.y + 0.5f;
        bool inRange = InRange(y, playerMin, playerMax);

        if (inRange)
        {
            float yRange = maxY - minY;
            float percent = (y - minY) / yRange;
            if (percent < 0.25)
            {
                y += yVelocity * Time.deltaTime;
            }
            else if ((maxY - y) / yRange < 0.25)
            {
                y -= yVelocity * Time.deltaTime;
            }
            else if (Random.Range(0f,1f) < 0.5)
            {
                y += yVelocity * Time.deltaTime;
            }
            else
            {
                y -= yVelocity * Time.deltaTime;
            }
        }
        else if (y < player.transform.position.y)
        {
            y += yVelocity * Time.deltaTime;
        }
        else if (y > player.transform.position.y)
        {
            y -= yVelocity * Time.deltaTime;
        }

        y = Mathf.Clamp(y, minY, maxY);

        transform.position = new Vector3(moveX, y);
    }

    /// <summary>
    /// Both ends are inclusive.
    /// </summary>
    private bool InRange(float value, float min, float max)
    {
        return (value >= min && value <= max);
    }

    private void Enter()
    {
        // Linear slide over enterTime seconds; halfway through, x is midway between startX and
        // moveX.
        var x = Mathf.Lerp(startX, moveX, elapsedStateTime / enterTime);
        transform.position = new Vector3(x, y);
        if (elapsedStateTime >= enterTime)
        {
            elapsedStateTime = 0;
            state = TrashState.Closed;
            // Notified only once, on the switch out of Entering.
            LevelManager.Instance.BossEntered();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Missile.Tag)
        {
            // Each missile costs exactly one health point, so the boss takes 50 hits.
            Destroy(collision.gameObject);
            currentHealth--;
            if (currentHealth <= 0)
            {
                LevelManager.Instance.KillBoss(transform);
                AudioManager.Instance.PlaySound(AudioManager.Instance.BossDeath);
                Destroy(gameObject);
                // Destroy is deferred to the end of the frame, so the calls after it still run.
                LevelManager.Instance.NextLevel();
            }
            else
            {
                AudioManager.Instance.PlaySound(AudioManager.Instance.EnemyHit);
            }
        }
    }
}
