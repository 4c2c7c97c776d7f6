/*
 * Drives an enemy that drifts left at a random speed while bobbing on a sine wave inside a narrow
 * random band, cycles sprite frames, and charges when the player is ahead of it. Setup picks the
 * band, start position, wave period, speed and starting direction from EnemyData. Update advances
 * the wave angle, the animation and x, then removes the enemy past xMin. A leftward raycast hit
 * switches xSpeed to the charge speed for good, which also freezes the wave, and touching the
 * player deals 10 damage and destroys the enemy.
 */
using UnityEngine;

public class Bitesy : Enemy
{
    [SerializeField] private LayerMask playerLayerMask;
    [SerializeField] private Sprite[] AnimFrames;
    [SerializeField] private float frameDelay = 0.5f;
    [SerializeField] private float xMin = -15;
    [SerializeField] private float yMin = -4.3f;
    [SerializeField] private float yMax = 6.3f;

    private float upDownTime;
    private float xNormalSpeed = 5;
    private float xChargeSpeed = 15;
    private float xSpeed;
    private float currentAngle;
    private float animDelay;
    private SpriteRenderer spriteRenderer;
    private int currentFrame;
    private bool goingUp = true;
    private float anglePerSecond = 1;
    private float amplitude;

    public override void Setup(EnemyData data)
    {
        base.Setup(data);
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Amplitude is at most a quarter of the half-height, giving a tight wave; the centre is
        // then shifted at random so center ± diff stays inside the original yMin..yMax.
        amplitude = Random.Range(0, 0.25f);
        var center = (yMin + yMax) / 2;
        var diff = yMax - center;
        diff *= amplitude;
        // Example with the defaults: center 1 and half-height 5.3; amplitude 0.2 gives diff 1.06
        // and both margins 4.24, and a shift of 2 leaves the band 1.94..4.06.
        var diffOfHalfHighTop = yMax - center - diff;
        var diffOfHalfHighBottom = center - yMin - diff;
        center += Random.Range(-diffOfHalfHighBottom, diffOfHalfHighTop);

        // Overwrites the serialized limits, so SinLerp and any later Setup call work from the
        // narrowed band.
        yMin = center - diff;
        yMax = center + diff;
        var startX = Random.Range(myData.xStartMin, myData.xStartMax);
        var startY = Random.Range(yMin, yMax);
        transform.position = new Vector3(startX, startY);
        upDownTime = Random.Range(myData.minUpDownTime, myData.maxUpDownTime);
        // One pass from -90 to 90 degrees covers 180 degrees, so each climb or fall takes
        // upDownTime seconds; for example 3 seconds gives 60 degrees per second.
        anglePerSecond = 180f / upDownTime;
        xSpeed = xNormalSpeed = Random.Range(myData.minXVelocity, myData.maxXVelocity);
        // Charging runs at four times the cruising speed; if the cruising speed rolls 0, both are
        // 0, xSpeed equals the charge speed from the start and the wave never moves.
        xChargeSpeed = xNormalSpeed * 4f;
        if(Random.Range(0f, 1f) > 0.5f)
        {
            goingUp = false;
        }
    }

    /// <summary>
    /// Returns the band centre plus half of the band's half-height times the sine, so the enemy
    /// only sweeps the middle half of the band; with band 1.94..4.06 it stays within 2.47..3.53.
    /// </summary>
    private float SinLerp(float min, float max, float angle)
    {
        // Ignores its min and max arguments and uses the fields. The angle is in degrees.
        var center = (yMin + yMax) / 2;
        var diff = yMax - center;
        diff /= 2;
        return center  + (diff * Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    // Update is called once per frame
    void Update()
    {
        animDelay += Time.deltaTime;
        // The wave only advances while not charging, so once the charge starts the enemy holds its
        // height and flies straight.
        if(xSpeed != xChargeSpeed)
        {
            if (goingUp)
            {
                currentAngle += anglePerSecond * Time.deltaTime;
                // Overshoot past 90 is reflected back, for example 95 becomes 85, so the angle
                // stays within -90..90 and the direction flips at the peak.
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
        }

        if (animDelay >= frameDelay)
        {
            // Pre-increments and wraps back to 0 after the last frame; AnimFrames needs at least
            // one sprite or the integer modulo throws.
            currentFrame = ++currentFrame % AnimFrames.Length;
            animDelay = 0;
            spriteRenderer.sprite = AnimFrames[currentFrame];
        }

        var x = transform.position.x - xSpeed * Time.deltaTime;

        float y = SinLerp(yMin, yMax, currentAngle);
        transform.position = new Vector3(x, y);
        // The return skips the raycast for an enemy that has already been handed to Destroy.
        if (x <= xMin)
        {
            Destroy(gameObject);
            return;
        }

        // Casts 20 units to the left against playerLayerMask only; xSpeed is never set back, so
        // the charge lasts until the enemy leaves the screen or hits the player.
        if (Physics2D.Raycast(transform.position, new Vector2(-1, 0), 20, playerLayerMask))
        {
            xSpeed = xChargeSpeed;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Player.Tag)
        {
            Player player = collision.gameObject.GetComponent<Player>();
            player.TakeDamage(10);
            Destroy(gameObject);
        }
    }
}
