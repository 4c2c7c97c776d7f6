/*
 * Runs an enemy as a three-state machine: it moves left while homing its wave centre on the
 * player's height, stops to spit goop on a random timer, and punches then disappears once within
 * reach of the player. elapsedStateTime is shared by the states, counting down to the next spit
 * while moving and counting up inside Spitting and Punching. Setup fills the band, position,
 * speeds and first spit delay from EnemyData, Start caches the player, and Update dispatches each
 * frame to the method for the current state.
 */
using UnityEngine;

public class GloppyJoe : Enemy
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

    /// <summary>
    /// Caches the player that Move and Punch read every frame, so a Player has to be in the scene.
    /// </summary>
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        player = FindObjectOfType<Player>();
    }

    public override void Setup(EnemyData data)
    {
        base.Setup(data);

        spriteRenderer = GetComponent<SpriteRenderer>();

        // amplitudeStart keeps the rolled value so Move can shrink amplitude from it toward zero.
        amplitudeStart = amplitude = Random.Range(0, 1f);
        center = (yMin + yMax) / 2;
        var diff = yMax - center;
        diff *= amplitude;
        var diffOfHalfHighTop = yMax - center - diff;
        var diffOfHalfHighBottom = center - yMin - diff;
        center += Random.Range(-diffOfHalfHighBottom, diffOfHalfHighTop);

        yMin = center - diff;
        yMax = center + diff;
        var startX = Random.Range(myData.xStartMin, myData.xStartMax);
        var startY = Random.Range(yMin, yMax);

        transform.position = new Vector3(startX, startY);
        upDownTime = Random.Range(myData.minUpDownTime, myData.maxUpDownTime);
        anglePerSecond = 180f / upDownTime;
        xSpeed = Random.Range(myData.minXVelocity, myData.maxXVelocity);
        if (Random.Range(0f, 1f) > 0.5f)
        {
            goingUp = false;
        }
        // In Moving this counts down as the delay before the first spit.
        elapsedStateTime = Random.Range(myData.minFireTime, myData.maxFireTime);
    }

    /// <summary>
    /// Reads center and yMax, not its arguments; since Move sets yMax to center plus half the
    /// amplitude, the wave swings by a quarter of the amplitude, so amplitude 0.8 gives center ±
    /// 0.2.
    /// </summary>
    private float SinLerp(float min, float max, float angle)
    {
        var diff = yMax - center;
        diff /= 2;
        return center + (diff * Mathf.Sin(angle * Mathf.Deg2Rad));
    }

    // Update is called once per frame
    void Update()
    {
        switch(state)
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
        // Move sets the timer to exactly 0 when switching here and it only grows afterwards, so
        // damage lands once, on the first Punching frame.
        if(elapsedStateTime == 0)
        {
            player.TakeDamage(5);
        }
        elapsedStateTime += Time.deltaTime;
        // The enemy stays put for punchTime seconds, then removes itself.
        if(elapsedStateTime >= punchTime)
        {
            Destroy(gameObject);
        }
    }

    private void Spit()
    {
        spriteRenderer.sprite = SpitFrame;
        // Exactly 0 only on the first Spitting frame, so one goop is spawned per spit; it is not
        // given a speed, so it keeps its serialized base speed.
        if(elapsedStateTime == 0)
        {
            Instantiate(goop, goopSpawnPoint.transform.position, Quaternion.identity);
        }
        elapsedStateTime += Time.deltaTime;
        // Position is not updated while spitting, so the enemy hovers for spitTime seconds before
        // a new spit delay is rolled and movement resumes.
        if(elapsedStateTime >= spitTime)
        {
            elapsedStateTime = Random.Range(myData.minFireTime, myData.maxFireTime);
            state = GloppyJoeState.Moving;
        }
    }

    private void Move()
    {
        spriteRenderer.sprite = IdleFrame;

        elapsedStateTime -= Time.deltaTime;
        amplitudeElapsedTime += Time.deltaTime;
        // The switch to Spitting takes effect next frame; the rest of Move still runs now, and the
        // punch check below can override it.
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

        // Lerp with t equal to deltaTime moves the centre a fraction of the gap each frame, for
        // example 2% at 0.02 seconds, so it follows the player's height smoothly.
        center = Mathf.Lerp(center, player.transform.position.y, Time.deltaTime);
        // Shrinks linearly to 0 over amplitudeCloseTime; Mathf.Lerp clamps t, so after 10 seconds
        // the wave is flat and the enemy just tracks the player's height.
        amplitude = Mathf.Lerp(amplitudeStart, 0, amplitudeElapsedTime / amplitudeCloseTime);
        yMax = center + (amplitude / 2);
        yMin = center - (amplitude / 2);

        var x = transform.position.x - xSpeed * Time.deltaTime;

        float y = SinLerp(yMin, yMax, currentAngle);
        transform.position = new Vector3(x, y);
        // Checked after moving, against the new position; entering Punching resets the timer to 0
        // for the one-time hit.
        if(Vector3.Distance(transform.position, player.transform.position) <= minPunchDistance)
        {
            elapsedStateTime = 0;
            state = GloppyJoeState.Punching;
        }
        // Even if Punching was just chosen, passing xMin removes the enemy before the punch lands.
        if (x <= xMin)
        {
            Destroy(gameObject);
            return;
        }
    }
}
