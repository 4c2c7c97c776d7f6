/*
 * Drives a boss through a four-state cycle each frame: it slides in from past the right edge of
 * the view, sways vertically at a fixed x, and on a timed roll lunges at the spot the player held
 * when the lunge began, then flies back. elapsedStateTime is one timer shared by all states and is
 * reset to zero on each transition. Collisions hurt the player, cut a charge short, or count
 * missile hits until the boss dies and the level advances.
 */
using UnityEngine;

public class Betzy : Boss
{
    private enum BetzyState
    {
        Entering,
        Oscillating,
        Charging,
        Returning
    }

    /// <summary>
    /// startX and oscillateX are overwritten in Start from the camera bounds.
    /// </summary>
    [SerializeField] private float currentAngle, startX, oscillateX;
    [SerializeField] private float enterTime = 3f;
    [SerializeField] private float chargeDelay = 1f;
    [SerializeField] private float chargeChance = 0.3f;
    private float elapsedAnimTime;
    private float elapsedStateTime;
    [SerializeField] private float yMin = -4.3f;
    [SerializeField] private float yMax = 6.3f;
    [SerializeField] private bool goingUp = true;
    private float anglePerSecond = 1f;


    private Player player;
    private Transform playerTransform;

    private float centerY;
    [SerializeField] private BetzyState state;

    private Vector3 chargeDestination, chargeStart;

    private readonly float chargeTime = 1f;

    //BOSS STUFFS
    private float currentHealth = 30f;

    // Start is called before the first frame update
    private void Start()
    {
        player = FindObjectOfType<Player>();
        playerTransform = player.transform;
        if (Random.Range(0f, 1f) > 0.5f)
            goingUp = false;

        centerY = (yMin + yMax) / 2f;

        var camera = Camera.main;

        startX = camera.BoundsMax().x + 3f;
        oscillateX = camera.BoundsMax().x - 3.5f;

        transform.position = new Vector3(startX, centerY);
    }

    /// <summary>
    /// Uses the yMin and yMax fields, not its arguments, and swings half the half-height around the
    /// midline: with the defaults, center is 1 and diff 2.65, so y stays within -1.65..3.65.
    /// </summary>
    private float SinLerp(float min, float max, float angle)
    {
        var center = (yMin + yMax) / 2f;
        var diff = yMax - center;
        diff /= 2;

        return center + diff * Mathf.Sin(angle);
    }

    // Update is called once per frame
    private void Update()
    {
        switch (state)
        {
            case BetzyState.Entering:
                Enter();
                break;
            case BetzyState.Oscillating:
                Oscillate();
                break;
            case BetzyState.Charging:
                Charge();
                break;
            case BetzyState.Returning:
                Return();
                break;
        }
    }

    private void Enter()
    {
        elapsedStateTime += Time.deltaTime;

        // Lerp clamps its fraction, so the final frame lands exactly on oscillateX.
        var x = Mathf.Lerp(startX, oscillateX, elapsedStateTime / enterTime);
        transform.position = new Vector3(x, centerY);

        if (elapsedStateTime >= enterTime)
        {
            state = BetzyState.Oscillating;
            elapsedStateTime = 0f;
            LevelManager.Instance.BossEntered();
        }
    }

    private void Oscillate()
    {
        if (goingUp)
        {
            currentAngle += anglePerSecond * Time.deltaTime;
            if (currentAngle > 90)
            {
                // Reflects the overshoot: 90.3 becomes 89.7 and the direction flips, keeping the
                // angle inside -90..90.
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

        var y = SinLerp(yMin, yMax, currentAngle);

        transform.position = new Vector3(oscillateX, y);


        //Charge
        elapsedStateTime += Time.deltaTime;
        // A charge is rolled once each time the delay passes.
        if (elapsedStateTime >= chargeDelay)
        {
            //roll for charge
            elapsedStateTime = 0;

            // With chargeDelay 1 and chargeChance 0.3, a charge starts on average about once every
            // three seconds of swaying.
            if (Random.Range(0f, 1f) < chargeChance)
            {
                SetupCharge();
            }
        }
    }

    private void SetupCharge()
    {
        state = BetzyState.Charging;
        elapsedStateTime = 0;
        // Both ends are fixed here, so the charge aims where the player was at this moment.
        // currentAngle is left untouched, so swaying resumes from chargeStart without a jump.
        chargeStart = transform.position;
        chargeDestination = playerTransform.position;
    }

    private void Charge()
    {
        elapsedStateTime += Time.deltaTime;

        transform.position = Vector3.Lerp(chargeStart, chargeDestination, elapsedStateTime / chargeTime);

        if (elapsedStateTime >= chargeTime)
        {
            elapsedStateTime = 0;
            state = BetzyState.Returning;
        }
    }

    private void Return()
    {
        elapsedStateTime += Time.deltaTime;

        // Runs the same line backwards in half of chargeTime, 0.5 seconds.
        transform.position = Vector3.Lerp(chargeDestination, chargeStart, elapsedStateTime / (chargeTime / 2));

        if (elapsedStateTime >= chargeTime / 2)
        {
            elapsedStateTime = 0;
            state = BetzyState.Oscillating;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Player.Tag)
        {
            player.TakeDamage(20);
            if (state == BetzyState.Charging)
            {
                // Ends the charge early; the return path still starts from chargeDestination.
                state = BetzyState.Returning;
                elapsedStateTime = 0;
            }
        }
        else if (collision.gameObject.tag == Missile.Tag)
        {
            // Each missile removes one point, so 30 hits defeat the boss.
            currentHealth--;
            Destroy(collision.gameObject);

            if (currentHealth <= 0)
            {
                LevelManager.Instance.KillBoss(transform);
                // Destroy is deferred to the end of the frame, so NextLevel below still runs.
                Destroy(gameObject);
                LevelManager.Instance.NextLevel();
            }
        }
    }
}
