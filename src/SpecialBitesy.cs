/*
 * Moves an enemy leftward while it sways inside a narrow, randomly placed vertical band. Once a
 * leftward raycast finds the player layer, it locks into a faster charge with the sway frozen.
 * Setup must run first, since it picks the band, the speeds and the renderer. Update then animates
 * and moves the enemy, removing it past xMin. Touching the player deals damage and destroys it.
 */
using UnityEngine;

public class SpecialBitesy : Enemy
{
    [SerializeField] private float frameDelay = 0.5f;
    [SerializeField] private float xMin = -15f;
    [SerializeField] private float yMin = -4.3f;
    [SerializeField] private float yMax = 6.3f;

    [SerializeField] private LayerMask playerLayerMask;
    [SerializeField] private Sprite[] AnimFrames;
    private float upDownTime;
    private float xNormalSpeed = 5f;
    private float xChargeSpeed = 15f;
    private float currentAngle;
    private bool goingUp = true;
    private float anglePerSecond = 1f;
    private float animDelay;
    private SpriteRenderer spriteRenderer;
    private int currentFrame;
    private float amplitude;

    private float xSpeed;

    public void Setup(float x, float y)
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        amplitude = Random.Range(0f, 0.25f);


        var center = (yMin + yMax) / 2f;
        var diff = yMax - center;
        diff *= amplitude;

        var diffOfHalfHighTop = yMax - center - diff;
        var diffOfHalfHighBottom = center - yMin - diff;

        // Moves the centre anywhere that keeps the band inside the original limits. With amplitude
        // 0.2, diff is 1.06 and both margins are 4.24, so the centre lands in -3.24..5.24 and the
        // band never passes -4.3 or 6.3.
        center += Random.Range(-diffOfHalfHighBottom, diffOfHalfHighTop);


        yMin = center - diff;
        yMax = center + diff;


        // This y lasts only until the first Update, which places the enemy on its band.
        transform.position = new Vector3(x, y);

        //Set Movement Attributes
        upDownTime = Random.Range(20, 40);

        // 180 degrees over 20..40s: one sweep from -90 to 90 takes upDownTime seconds.
        anglePerSecond = 180 / upDownTime;

        // The int overload of Random.Range excludes its upper bound, so speed is 4 to 7, and the
        // charge speed is four times that.
        xSpeed = xNormalSpeed = Random.Range(4, 8);

        xChargeSpeed = xNormalSpeed * 4f;

        if (Random.Range(0f, 1f) > 0.5f)
            goingUp = false;
    }

    /// <summary>
    /// Halves the band's half-height again, so the actual sway is half of diff from Setup. The
    /// angle is converted from degrees.
    /// </summary>
    private float SinLerp(float min, float max, float angle)
    {
        var center = (yMin + yMax) / 2f;
        var diff = yMax - center;
        diff /= 2;

        return center + diff * Mathf.Sin(angle * Mathf.Deg2Rad);
    }

    // Update is called once per frame
    private void Update()
    {
        animDelay += Time.deltaTime;

        // Exact equality works because xSpeed is assigned xChargeSpeed directly. While charging,
        // the angle freezes and y stays put.
        if (xSpeed != xChargeSpeed)
        {
            if (goingUp)
            {
                currentAngle += anglePerSecond * Time.deltaTime;
                if (currentAngle > 90)
                {
                    currentAngle = 90 - (currentAngle - 90);
                    goingUp = false;
                }
            }
            else
            {
                currentAngle -= anglePerSecond * Time.deltaTime;
                if (currentAngle < -90)
                {
                    currentAngle = -90 - (currentAngle + 90);
                    goingUp = true;
                }
            }
        }


        if (animDelay >= frameDelay)
        {
            currentFrame = (currentFrame + 1) % AnimFrames.Length;
            animDelay = 0;


            if (spriteRenderer != null && AnimFrames != null) spriteRenderer.sprite = AnimFrames[currentFrame];
        }


        var x = transform.position.x - xSpeed * Time.deltaTime;

        var y = SinLerp(yMin, yMax, currentAngle);

        transform.position = new Vector3(x, y);

        if (x <= xMin)
        {
            Destroy(gameObject);
            return;
        }

        // The 20-unit leftward ray runs every frame, and once it hits, the speed never drops back.
        if (Physics2D.Raycast(transform.position, new Vector2(-1, 0), 20, playerLayerMask)) xSpeed = xChargeSpeed;
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Player.Tag)
        {
            var player = collision.gameObject.GetComponent<Player>();

            player.TakeDamage(15);

            Destroy(gameObject);
        }
    }
}
