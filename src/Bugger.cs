/*
 * Drives an enemy that drifts left on a sine wave inside a random band and fires goop projectiles
 * on a random timer. Setup picks the band, start position, wave period, speed and first fire delay
 * from EnemyData. Update counts the fire timer down, advances the wave and animation, moves left,
 * and removes the enemy past xMin before it can fire. Each shot is given the enemy's own speed so
 * it pulls ahead, and touching the player adds goop to the player, deals 2 damage and destroys the
 * enemy.
 */
using UnityEngine;

public class Bugger : Enemy
{
    [SerializeField] private float frameDelay = 0.5f;
    [SerializeField] private Sprite[] AnimFrames;
    [SerializeField] private float xMin = -15;
    [SerializeField] private float yMin = -4.3f;
    [SerializeField] private float yMax = 6.3f;
    [SerializeField] private Transform goopSpawnPoint;
    [SerializeField] private GameObject goop;
    [SerializeField] private GameObject goopParticles;

    private float xSpeed = 5;
    private float upDownTime;
    private float currentAngle;
    private float animDelay;
    private SpriteRenderer spriteRenderer;
    private int currentFrame;
    private bool goingUp = true;
    private float anglePerSecond = 1;
    private float goopFireTime;
    private float amplitude;

    public override void Setup(EnemyData data)
    {
        base.Setup(data);

        spriteRenderer = GetComponent<SpriteRenderer>();

        // Amplitude can be anything up to the full half-height; at 1 the band keeps the original
        // limits and the centre shift range below is 0.
        amplitude = Random.Range(0, 1f);
        var center = (yMin + yMax) / 2;
        var diff = yMax - center;
        diff *= amplitude;
        var diffOfHalfHighTop = yMax - center - diff;
        var diffOfHalfHighBottom = center - yMin - diff;
        // Random offset bounded so the band center ± diff stays within the original limits.
        center += Random.Range(-diffOfHalfHighBottom, diffOfHalfHighTop);

        // Overwrites the serialized limits with the narrowed band that SinLerp reads.
        yMin = center - diff;
        yMax = center + diff;
        var startX = Random.Range(myData.xStartMin, myData.xStartMax);
        var startY = Random.Range(yMin, yMax);

        transform.position = new Vector3(startX, startY);
        upDownTime = Random.Range(myData.minUpDownTime, myData.maxUpDownTime);
        // Sweeping -90..90 degrees takes upDownTime seconds per climb or fall.
        anglePerSecond = 180f / upDownTime;
        xSpeed = Random.Range(myData.minXVelocity, myData.maxXVelocity);
        if (Random.Range(0f, 1f) > 0.5f)
        {
            goingUp = false;
        }
        // Seconds until the first shot; Update counts it down and rolls a new delay after each
        // shot.
        goopFireTime = Random.Range(myData.minFireTime, myData.maxFireTime);
    }

    /// <summary>
    /// Ignores min and max and reads the fields; the result swings by half of the band's
    /// half-height around its centre, with the angle in degrees.
    /// </summary>
    private float SinLerp(float min, float max, float angle)
    {
        var center = (yMin + yMax) / 2;
        var diff = yMax - center;
        diff /= 2;
        return center + (diff * Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    // Update is called once per frame
    void Update()
    {
        goopFireTime -= Time.deltaTime;
        animDelay += Time.deltaTime;

        if (goingUp)
        {
            currentAngle += anglePerSecond * Time.deltaTime;
            // Overshoot is mirrored back, e.g. 92 becomes 88 and -93 becomes -87, keeping the
            // angle in -90..90.
            if (currentAngle > 90f)
            {
                currentAngle = 90f - (currentAngle - 90f);
                goingUp = false;
            }
        }
        else
        {
            currentAngle -= anglePerSecond * Time.deltaTime;
            if (currentAngle < -90f)
            {
                currentAngle = -90f - (currentAngle + 90f);
                goingUp = true;
            }

        }

        if (animDelay >= frameDelay)
        {
            // Pre-increments and wraps; AnimFrames needs at least one sprite or the modulo throws.
            currentFrame = ++currentFrame % AnimFrames.Length;
            animDelay = 0;
            spriteRenderer.sprite = AnimFrames[currentFrame];
        }

        var x = transform.position.x - xSpeed * Time.deltaTime;

        float y = SinLerp(yMin, yMax, currentAngle);
        transform.position = new Vector3(x, y);
        // The return means an enemy past xMin never fires on its final frame.
        if (x <= xMin)
        {
            Destroy(gameObject);
            return;
        }

        if (goopFireTime < 0)
        {
            GameObject go = Instantiate(goop, goopSpawnPoint.transform.position, Quaternion.identity);
            Goop goopMissile = go.GetComponent<Goop>();
            // Goop adds this to its own base speed, so it moves left faster than the Bugger; with
            // base 2 and speed 5 it travels at 7 units per second and pulls 2 units ahead each
            // second.
            goopMissile.SetSpeed(xSpeed);
            goopFireTime = Random.Range(myData.minFireTime, myData.maxFireTime);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Player.Tag)
        {
            // Looks up the player by type rather than from the collision object; AddGoop runs
            // before TakeDamage.
            Player player = FindObjectOfType<Player>();
            player.AddGoop();
            player.TakeDamage(2);
            Destroy(gameObject);
        }
    }
}
