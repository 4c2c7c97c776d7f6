/*
 * Swaps the body sprite between a normal and a drooping pose on timers, sharing one elapsedTime
 * that resets on each change.
 */
using UnityEngine;

public class GoopKingBody : MonoBehaviour
{
    private enum BodyState
    {
        Normal,
        Droop
    }

    [SerializeField] private Sprite mainBody, droopyBody;
    [SerializeField] private float droopChance = 0.7f;
    [SerializeField] private float normalDuration = 3, droopDuration = 2;
    private BodyState bodyState;
    private SpriteRenderer renderer;
    private float elapsedTime;

    // Start is called before the first frame update
    private void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    private void Update()
    {
        switch (bodyState)
        {
            case BodyState.Normal:
                normalBody();
                break;
            case BodyState.Droop:
                droopBody();
                break;
        }
    }

    private void droopBody()
    {
        // The sprite is reassigned every frame, not just on transitions.
        renderer.sprite = droopyBody;
        elapsedTime += Time.deltaTime;

        if (elapsedTime >= droopDuration)
        {
            bodyState = BodyState.Normal;
            elapsedTime = 0f;
        }
    }

    private void normalBody()
    {
        renderer.sprite = mainBody;
        elapsedTime += Time.deltaTime;

        if (elapsedTime >= normalDuration)
        {
            // After each normalDuration, the body droops with probability droopChance (seven rolls
            // in ten at 0.7). Otherwise it stays normal for another full interval.
            if (Random.Range(0f, 1f) <= droopChance) bodyState = BodyState.Droop;

            elapsedTime = 0f;
        }
    }
}
