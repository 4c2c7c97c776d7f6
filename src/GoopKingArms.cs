/*
 * Cycles an arm sprite between resting, raised and flinging on timers. The raised state rolls
 * whether to fling, and a fling launches a fan of goop aimed around the player. elapsedTime is
 * shared by all three states and is reset on each transition.
 */
using UnityEngine;

public class GoopKingArms : MonoBehaviour
{
    private enum ArmState
    {
        Normal,
        Up,
        Fling
    }

    [SerializeField] private float flingChance = 0.6f;
    [SerializeField] private Transform goopSpawnPoint;
    [SerializeField] private GameObject goopPrefab;
    [SerializeField] private Sprite normalArm, upArm, flingArm;
    [SerializeField] private float normalDuration = 3, upDuration = 2, flingDuration = 2;
    private ArmState armState;
    private SpriteRenderer renderer;
    private float elapsedTime;

    private Transform player;
    private Vector3[] targetOffsets;

    // Start is called before the first frame update
    private void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        player = FindObjectOfType<Player>().transform;

        // Eleven vertical offsets from -2.5 to +2.5 in steps of 0.5 (i = 0 gives -2.5, i = 10
        // gives 2.5) spread the goop around the player's position.
        targetOffsets = new Vector3[11];

        for (var i = 0; i < targetOffsets.Length; i++)
            targetOffsets[i] = new Vector3(0, -2.5f + 0.5f * i, 0);
    }

    // Update is called once per frame
    private void Update()
    {
        switch (armState)
        {
            case ArmState.Normal:
                armNormal();
                break;
            case ArmState.Up:
                armUp();
                break;
            case ArmState.Fling:
                armFling();
                break;
        }
    }

    private void armUp()
    {
        renderer.sprite = upArm;

        elapsedTime += Time.deltaTime;

        // After upDuration, the arm flings with probability flingChance (0.6 by default);
        // otherwise it rests again.
        if (elapsedTime >= upDuration)
        {
            //fling or normal based on chance
            if (Random.Range(0f, 1f) <= flingChance)
                armState = ArmState.Fling;
            else
                armState = ArmState.Normal;

            elapsedTime = 0f;
        }
    }

    private void armNormal()
    {
        renderer.sprite = normalArm;
        elapsedTime += Time.deltaTime;

        if (elapsedTime >= normalDuration)
        {
            armState = ArmState.Up;
            elapsedTime = 0f;
        }
    }

    private void armFling()
    {
        renderer.sprite = flingArm;
        //spawn on first frame
        if (elapsedTime == 0)
        {
            // elapsedTime is still zero only on the first fling frame after the reset, so each
            // fling fires one volley of eleven goops.
            foreach (var offset in targetOffsets)
            {
                var goop = Instantiate(goopPrefab, goopSpawnPoint.position, Quaternion.identity);
                var goopScript = goop.GetComponent<GoopKingGoop>();
                // Aims from the spawn point at the player, shifted by the offset. SetDirection
                // normalises the vector, so every goop moves at the same speed.
                goopScript.SetDirection(player.position - goopSpawnPoint.position + offset);
            }
        }

        elapsedTime += Time.deltaTime;

        if (elapsedTime >= flingDuration)
        {
            armState = ArmState.Normal;
            elapsedTime = 0f;
        }
    }
}
