using UnityEngine;

/// <summary>
/// Goop projectile moving in a straight line at a fixed speed; on hitting the player it stops and
/// is attached to the player.
/// </summary>
public class GoopKingGoop : EnemyMissile
{
    [SerializeField] private Vector3 direction;
    [SerializeField] private float xMin = -15;

    [SerializeField] private float speed = 10f;

    // Start is called before the first frame update
    private void Start()
    {
        // Removed once it is half a unit past the left screen edge.
        xMin = Camera.main.BoundsMin().x - 0.5f;
    }

    // Update is called once per frame
    private void Update()
    {
        var pos = transform.position;

        pos += direction * speed * Time.deltaTime;

        transform.position = pos;

        // Only the left edge is checked; goop that leaves through the top, bottom or right stays
        // alive.
        if (pos.x <= xMin) Destroy(gameObject);
    }

    public void SetDirection(Vector3 dir)
    {
        // Normalised so that speed alone sets the velocity; a zero vector gives no movement.
        direction = dir.normalized;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Player.Tag)
        {
            FindObjectOfType<Player>().AttachGoop(gameObject);

            enabled = false; //disables behaviour for this
        }
    }
}
