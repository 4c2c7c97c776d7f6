using UnityEngine;

public class Goop : EnemyMissile
{
    [SerializeField] private float goopSpeed = 2.0f;
    [SerializeField] private float xMin = -15;

    private void Start()
    {
        // Despawn half a unit past the left camera edge, replacing the serialized value.
        xMin = Camera.main.BoundsMin().x - 0.5f;
    }

    public void SetSpeed(float speed)
    {
        // Adds to the base speed, so the missile moves at goopSpeed plus the shooter's speed.
        goopSpeed += speed;
    }

    // Update is called once per frame
    void Update()
    {
        var Position = gameObject.transform.position;
        Position.x -= goopSpeed * Time.deltaTime;
        gameObject.transform.position = Position;

        if (Position.x <= xMin)
        {
            Destroy(gameObject);
        }
    }
}
