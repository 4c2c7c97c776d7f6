/*
 * Slides a boss from just past the right edge of the view to just inside it over two seconds, then
 * sways it up and down at that x. onPlayfield splits the two phases. Before it is set, Update only
 * slides the boss in, and anything touching the boss is destroyed. After it is set, missiles count
 * down health, and the last hit plays the death sound and moves to the next level.
 */
using UnityEngine;

public class GoopKing : Boss
{
    private float currentAngle;

    private float yMin = -1.5f;
    private float yMax = 4.2f;
    private bool goingUp = true;
    private float anglePerSecond = 1f;

    private float amplitude;

    private float currentYMin, currentYMax;

    private float destinationX = 7.5f;
    private float startX = 12f;
    private float playfieldEnterTime = 2f;
    private bool onPlayfield;
    private float elapsedEnterTime;

    //BOSS STUFFS
    private float currentHealth = 20f;

    private void Start()
    {
        anglePerSecond = 1f;

        destinationX = Camera.main.BoundsMax().x - 2f;
        startX = Camera.main.BoundsMax().x + 2f;

        if (Random.Range(0f, 1f) > 0.5f)
            goingUp = false;

        // Starts at the band's midline, which is also the sway's value at angle 0, so the first
        // swaying frame does not jump.
        transform.position = new Vector3(startX, (yMin + yMax) / 2f);
    }

    /// <summary>
    /// With yMin -1.5 and yMax 4.2, center is 1.35 and diff 1.425, so y stays within -0.075..2.775.
    /// The angle goes to Mathf.Sin as given.
    /// </summary>
    private float SinLerp(float min, float max, float angle)
    {
        var center = (min + max) / 2f;
        var diff = max - center;
        diff /= 2;

        return center + diff * Mathf.Sin(angle);
    }

    // Update is called once per frame
    private void Update()
    {
        if (!onPlayfield)
        {
            elapsedEnterTime += Time.deltaTime;

            var x = Mathf.Lerp(startX, destinationX, elapsedEnterTime / playfieldEnterTime);
            transform.position = new Vector3(x, transform.position.y);

            if (elapsedEnterTime >= playfieldEnterTime)
            {
                onPlayfield = true;
                LevelManager.Instance.BossEntered();
            }

            // Skips the sway until the entry has finished.
            return;
        }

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

        var y = SinLerp(yMin, yMax, currentAngle);

        transform.position = new Vector3(transform.position.x, y);
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        //destroy whatever hits it while not onPlayfield

        if (!onPlayfield)
        {
            Destroy(collision.gameObject);
            return;
        }

        if (collision.gameObject.tag == Missile.Tag)
        {
            Destroy(collision.gameObject);
            currentHealth--;
            // Health falls by exactly one from 20, so this is reached on the 20th hit.
            if (currentHealth == 0)
            {
                LevelManager.Instance.KillBoss(transform);

                AudioManager.Instance.PlaySound(AudioManager.Instance.BossDeath);

                Destroy(gameObject);
                LevelManager.Instance.NextLevel();
            }
            else
            {
                AudioManager.Instance.PlaySound(AudioManager.Instance.EnemyHit);
            }
        }
    }
}
