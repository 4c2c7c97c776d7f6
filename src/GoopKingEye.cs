/*
 * Cycles an eye sprite through open, closed and attacking states on timers. From open, it rolls
 * between attacking and closing. An attack tints the eye red over a build-up and plays a charge
 * sound timed to end as it fires, then spawns a laser and returns to open.
 */
using UnityEngine;

public class GoopKingEye : MonoBehaviour
{
    private enum EyeState
    {
        Open,
        Close,
        Attack
    }

    [SerializeField] private Sprite eyeOpen, eyeClose, eyeAttack;
    [SerializeField] private float attackChance = 0.4f;
    [SerializeField] private float openDuration = 5, closeDuration = 2, attackBuildupDuration = 2;
    [SerializeField] private GameObject laserPrefab;
    [SerializeField] private Transform laserSpawnPoint;
    private EyeState eyeState;
    private SpriteRenderer renderer;
    private float elapsedTime;
    private bool chargePlayed;

    // Start is called before the first frame update
    private void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        switch (eyeState)
        {
            case EyeState.Open:
                openEye();
                break;
            case EyeState.Close:
                closeEye();
                break;
            case EyeState.Attack:
                attackEye();
                break;
        }
    }

    private void attackEye()
    {
        renderer.sprite = eyeAttack;

        elapsedTime += Time.deltaTime;

        // Color.Lerp clamps this fraction, so the tint stops at full red.
        var colorLerp = elapsedTime / attackBuildupDuration;

        renderer.color = Color.Lerp(Color.white, Color.red, colorLerp);

        // Starts the charge sound once the time left is no more than the clip length. A 1.5 s clip
        // with the 2 s build-up starts at 0.5 s and ends as the laser fires. chargePlayed limits
        // this to once per attack.
        if (attackBuildupDuration - elapsedTime <= AudioManager.Instance.BossLaserCharge.length && !chargePlayed)
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.BossLaserCharge);
            chargePlayed = true;
        }

        if (elapsedTime >= attackBuildupDuration)
        {
            Attack();
            AudioManager.Instance.PlaySound(AudioManager.Instance.BossLaser);
            renderer.color = Color.white;
            eyeState = EyeState.Open;
            // Reset so the next attack can play the charge sound again.
            chargePlayed = false;
            elapsedTime = 0f;
        }
    }

    private void closeEye()
    {
        renderer.sprite = eyeClose;

        elapsedTime += Time.deltaTime;

        if (elapsedTime >= closeDuration)
        {
            eyeState = EyeState.Open;
            elapsedTime = 0f;
        }
    }

    private void openEye()
    {
        renderer.sprite = eyeOpen;

        elapsedTime += Time.deltaTime;

        // After openDuration, the eye attacks with probability attackChance; otherwise it closes
        // for closeDuration before opening again.
        if (elapsedTime >= openDuration)
        {
            //roll for attack
            if (Random.Range(0f, 1f) <= attackChance)
                eyeState = EyeState.Attack;
            else
                eyeState = EyeState.Close;

            //reset timer
            elapsedTime = 0f;
        }
    }

    private void Attack()
    {
        Instantiate(laserPrefab, laserSpawnPoint.position, Quaternion.identity);
    }
}
