/*
 * Runs the same move, spit and punch state machine as the data-driven enemy, but is placed by a
 * caller at a given point and uses fixed random ranges instead of EnemyData. Setup derives the
 * band and a starting wave angle that matches the given y, and sets speed, wave period and the
 * first spit delay; Start caches the player. Update dispatches to Move, Spit or Punch, with
 * elapsedStateTime counting down to a spit while moving and up within the other two states.
 */
using UnityEngine;

public class SpecialGloppyJoe : Enemy
{
    private enum GloppyJoeState
    {
        Moving,
        Spitting,
        Punching
    }

    [SerializeField] private float frameDelay = 0.5f;
    [SerializeField] private Sprite IdleFrame;
    [SerializeField] private Sprite SpitFrame;
    [SerializeField] private Sprite PunchFrame;
    [SerializeField] private float xMin = -15;
    [SerializeField] private float yMin = -4.3f;
    [SerializeField] private float yMax = 6.3f;
    [SerializeField] private Transform goopSpawnPoint;
    [SerializeField] private GameObject goop;

    private float xSpeed = 5;
    private float upDownTime;
    private float currentAngle;
    private float animDelay;
    private SpriteRenderer spriteRenderer;
    private int currentFrame;
    private bool goingUp = true;
    private float anglePerSecond = 1;
    private float elapsedStateTime;
    private GloppyJoeState state;
    private float amplitudeStart;
    private float amplitude;
    private Player player;
    private float center;
    private float amplitudeCloseTime = 10.0f;
    private float amplitudeElapsedTime;
    private float spitTime = 1.0f;
    private float punchTime = 0.5f;
    private float minPunchDistance = 1;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Move and Punch dereference this every frame, so a Player must exist.
        player = FindObjectOfType<Player>();
    }

    /// <summary>
    /// Called right after Instantiate, before Start has run, which is why it fetches the
    /// SpriteRenderer itself; it does not call base.Setup, so nothing here uses myData.
    /// </summary>
    public void Setup(float x, float y)
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        amplitudeStart = amplitude = Random.Range(0, 1f);
        center = (yMin + yMax) / 2;
        var diff = yMax - center;
        diff *= amplitude;
        var diffOfHalfHighTop = yMax - center - diff;
        var diffOfHalfHighBottom = center - yMin - diff;
        center += Random.Range(-diffOfHalfHighBottom, diffOfHalfHighTop);

        yMin = center - diff;
        yMax = center + diff;
        // Maps the offset from the band centre linearly onto -90..90 degrees; with centre 1, yMin
        // 0 and y 0.5 the angle is -(0.5 / 1) * 90 = -45. A y equal to the centre leaves the angle
        // at 0.
        if (y < center)
        {
            currentAngle = -(((center - y) / (center - yMin)) * 90);
        }
        else if(y > center)
        {
            currentAngle = ((y - center) / (yMax - center)) * 90;
        }
        transform.position = new Vector3(x, y);
        // A 50 to 70 second climb gives about 2.6 to 3.6 degrees per second, so the wave is very
        // slow.
        upDownTime = Random.Range(50f, 70f);
        anglePerSecond = 180f / upDownTime;
        xSpeed = Random.Range(6f, 8f);
        if (Random.Range(0f, 1f) > 0.5f)
        {
            goingUp = false;
        }
        // The first spit comes 0.25 to 1.2 seconds after launch.
        elapsedStateTime = Random.Range(0.25f, 1.2f);
    }

    private float SinLerp(float min, float max, float angle)
    {
        // Uses the fields, so once Move has run the swing is a quarter of the current amplitude
        // around center.
        var diff = yMax - center;
        diff /= 2;
        return center + (diff * Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case GloppyJoeState.Moving:
                Move();
                break;
            case GloppyJoeState.Spitting:
                Spit();
                break;
            case GloppyJoeState.Punching:
                Punch();
                break;
        }
    }

    private void Punch()
    {
        spriteRenderer.sprite = PunchFrame;
        // The timer is set to exactly 0 on entering Punching, so the 5 damage is dealt once.
        if (elapsedStateTime == 0)
        {
            player.TakeDamage(5);
        }
        elapsedStateTime += Time.deltaTime;
        if (elapsedStateTime >= punchTime)
        {
            Destroy(gameObject);
        }
    }

    private void Spit()
    {
        spriteRenderer.sprite = SpitFrame;
        // True only on the first Spitting frame; the goop spawned here keeps its base speed.
        if (elapsedStateTime == 0)
        {
            Instantiate(goop, goopSpawnPoint.transform.position, Quaternion.identity);
        }
        elapsedStateTime += Time.deltaTime;
        if (elapsedStateTime >= spitTime)
        {
            // Rolls the next spit delay from the same fixed range and goes back to Moving; the
            // enemy does not move while spitting.
            elapsedStateTime = Random.Range(0.25f, 1.2f);
            state = GloppyJoeState.Moving;
        }
    }

    private void Move()
    {
        spriteRenderer.sprite = IdleFrame;

        elapsedStateTime -= Time.deltaTime;
        amplitudeElapsedTime += Time.deltaTime;
        if (elapsedStateTime < 0)
        {
            elapsedStateTime = 0;
            state = GloppyJoeState.Spitting;
        }

        if (goingUp)
        {
            currentAngle += anglePerSecond * Time.deltaTime;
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

        // Pulls the centre toward the player's height by deltaTime of the gap each frame.
        center = Mathf.Lerp(center, player.transform.position.y, Time.deltaTime);
        // Lerp clamps t, so the wave flattens to 0 after amplitudeCloseTime seconds and stays
        // flat.
        amplitude = Mathf.Lerp(amplitudeStart, 0, amplitudeElapsedTime / amplitudeCloseTime);
        yMax = center + (amplitude / 2);
        yMin = center - (amplitude / 2);

        var x = transform.position.x - xSpeed * Time.deltaTime;

        float y = SinLerp(yMin, yMax, currentAngle);
        transform.position = new Vector3(x, y);
        // The punch decision uses the position just set; the xMin check below can still remove the
        // enemy on this frame.
        if (Vector3.Distance(transform.position, player.transform.position) <= minPunchDistance)
        {
            elapsedStateTime = 0;
            state = GloppyJoeState.Punching;
        }
        if (x <= xMin)
        {
            Destroy(gameObject);
            return;
        }
    }
}
