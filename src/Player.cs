/*
 * Controls the player ship. It reads four named input axes, moves within bounds with a short speed
 * ramp, fires bullets on a cooldown, and tracks health and goop. Goop is counted by moving spot
 * objects between an unused and a used list; the used fraction slows movement and feeds the goop
 * meter. TakeDamage hands the ship to LevelManager.KillPlayer once health reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	[SerializeField]
	private Sprite[] PlayerSprites;
	[SerializeField]
	private Transform bulletSpawnPoint;
	[SerializeField]
	private GameObject Bullet;

	[SerializeField]
	private string VerticalAxis;
	[SerializeField]
	private string HorizontalAxis;
	[SerializeField]
	private string FireAxis;
	[SerializeField]
	private string SpecialAxis;
	[SerializeField]
	private List<GameObject> unusedGoopSpots;
	[SerializeField]
	private float xMin = -9f;
	[SerializeField]
	private float xMax = 5f;
	[SerializeField]
	private float yMin = -4.3f;
	[SerializeField]
	private float yMax = 6.3f;
	private float elapsedXTime = 0;
	private float elapsedYTime = 0;

	[SerializeField]
	private float fireDelayTime = 1f;
	[SerializeField]
	private float timeToFullYSpeed = 1f;
	[SerializeField]
	private float timeToFullXSpeed = 1f;

	[SerializeField]
	private GameObject GoopPrefab;



	[SerializeField]
	private int playerHealth = 100;


	float xVelocityPerSecond = 32f;
	float minXVelocityPerSecond = 3f;
	float yVelocityPerSecond = 32f;
	float minYVelocityPerSecond = 3f;

	private List<GameObject> usedGoopSpots = new List<GameObject>();
	/// <summary>
	/// Starting high lets the first shot fire at once.
	/// </summary>
	private float elapsedFireTime = 1000;
	/// <summary>
	/// Turned off while AddGoop attaches in bulk, so the hit sound plays once instead of ten times.
	/// </summary>
	private bool playGoopSound = true;
	SpriteRenderer renderer;
	public static string Tag = "Player";

	// Use this for initialization
	void Start()
	{
		renderer = GetComponent<SpriteRenderer>();
		// The left limit follows the camera, and the ship snaps to it at start.
		xMin = Camera.main.BoundsMin().x + 0.5f;
		this.transform.position = new Vector3(xMin, this.transform.position.y);

		// The ship may reach 60% of the view width to the right of the left limit.
		xMax = xMin + (Camera.main.BoundsMax().x - Camera.main.BoundsMin().x) * 0.6f;
	}

	// Update is called once per frame
	void Update()
	{
		elapsedFireTime += Time.deltaTime;
		// Full speed with no goop, and slower as goop builds up.
		float factor = (1f - GoopPercent());


		float amtToMove = yVelocityPerSecond * Time.deltaTime;
		float actualAmt = factor * amtToMove;
		// The step per frame is limited to between 3 and 32 units per second. Example: half goop
		// gives 16; full goop gives 0, raised to 3.
		float clampedAmt = Mathf.Clamp(actualAmt, minYVelocityPerSecond * Time.deltaTime, amtToMove);

		float yMove = Input.GetAxis(VerticalAxis) * clampedAmt;

		
		amtToMove = xVelocityPerSecond * Time.deltaTime;
		actualAmt = factor * amtToMove;
		clampedAmt = Mathf.Clamp(actualAmt, minXVelocityPerSecond * Time.deltaTime, amtToMove);

		float xMove = Input.GetAxis(HorizontalAxis) * clampedAmt;
		

		bool fire = Input.GetAxis(FireAxis) != 0;
		bool special = Input.GetAxis(SpecialAxis) != 0;

        // Releasing the input resets the ramp timer, so each new press starts slow again.
        if (yMove != 0)
        {
            MoveVert(yMove);
        }
        else
        {
            elapsedYTime = 0;
            renderer.sprite = PlayerSprites[1];
        }
        if (xMove != 0)
        {
            MoveHoriz(xMove);
        }
        else
        {
            elapsedXTime = 0;
        }
        // Firing is limited to one shot per fireDelayTime seconds.
        if (fire && elapsedFireTime >= fireDelayTime)
        {
            Fire();
        }
        if (special)
        {
            FireSpecial();
        }

	}

	void FireSpecial()
	{
	}

	void Fire()
	{
		Instantiate(Bullet, bulletSpawnPoint.position, Quaternion.identity);
        AudioManager.Instance.PlaySound(AudioManager.Instance.ShipShoot);
        elapsedFireTime = 0;
	}

	void MoveHoriz(float xVelocity)
	{
		elapsedXTime += Time.deltaTime;

		// The speed ramps up linearly. Example: with timeToFullXSpeed 1, holding for 0.25s moves a
		// quarter of the full step.
		xVelocity = Mathf.Lerp(0, xVelocity, Mathf.Clamp01(elapsedXTime / timeToFullXSpeed));

		Vector3 pos = transform.position;

		// The velocity already includes per-second speed and deltaTime.
		pos.x += xVelocity;
		pos.x = Mathf.Clamp(pos.x, xMin, xMax);

		transform.position = pos;
	}

	void MoveVert(float yVelocity)
	{
		elapsedYTime += Time.deltaTime;
		
		yVelocity = Mathf.Lerp(0, yVelocity, Mathf.Clamp01(elapsedYTime / timeToFullYSpeed));

		Vector3 pos = transform.position;

		pos.y += yVelocity;
		pos.y = Mathf.Clamp(pos.y, yMin, yMax);

		transform.position = pos;
		if (yVelocity < 0)
		{
			// The sprite follows the sign of the step: down uses sprite 2, up uses sprite 0.
			renderer.sprite = PlayerSprites[2];
		}
		else
		{
			renderer.sprite = PlayerSprites[0];
		}

	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		// Enemy missiles that carry a Goop component stick to the ship instead of being destroyed.
		if (collision.gameObject.tag == EnemyMissile.Tag)
		{
			Goop goop = collision.gameObject.GetComponent<Goop>();
			if (goop != null)
			{
				AttachGoop(goop.gameObject);
				// The Goop script is disabled so the attached blob stops acting on its own.
				goop.enabled = false;
			}
		}
	}

	public void AttachGoop(GameObject goop)
	{
		// Picks a random free spot and moves it to the used list, which raises GoopPercent.
		if (unusedGoopSpots.Count != 0)
		{
			GameObject goopSpot = unusedGoopSpots[UnityEngine.Random.Range(0, unusedGoopSpots.Count)];

			unusedGoopSpots.Remove(goopSpot);

			usedGoopSpots.Add(goopSpot);
			goop.transform.parent = goopSpot.transform;
			// A small random depth and spin keep stacked blobs from looking identical.
			goop.transform.localPosition = new Vector3(0, 0, UnityEngine.Random.Range(-0.5f, 0));
			goop.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 180f));
			// The collider is turned off so attached goop does not trigger further hits.
			goop.GetComponent<CircleCollider2D>().enabled = false;
			if (playGoopSound)
			{
				AudioManager.Instance.PlaySound(AudioManager.Instance.GoopHit);
			}
		}
		else
		{
			// With every spot full, extra goop is destroyed and the goop level stays the same.
			Destroy(goop.gameObject);
		}
	}

	public float GoopPercent()
	{
		// Example: 3 used spots and 7 unused gives 0.3.
		return usedGoopSpots.Count / ((float)unusedGoopSpots.Count + usedGoopSpots.Count);
	}
	public float HealthPercent()
	{
		return playerHealth / 100f;
	}

	public void AddGoop()
	{
		playGoopSound = false;
		// Attaches ten blobs, one spot each, until the spots run out.
		for (int i = 0; i < 10; i++)
		{
			GameObject goopObj = Instantiate(GoopPrefab);
			Goop goop = goopObj.GetComponent<Goop>();
			AttachGoop(goopObj);
			goop.enabled = false;
		}
		playGoopSound = true;
		AudioManager.Instance.PlaySound(AudioManager.Instance.GoopHit);
	}

	public void TakeDamage(int amount)
	{
		playerHealth -= amount;
		// Health at or below zero ends this ship through LevelManager.
		if (playerHealth <= 0)
		{
			LevelManager.Instance.KillPlayer(this.gameObject);
		}
	}

	public void RemoveGoopPercent(float percent)
	{
		// Truncates toward zero. Example: 5 used spots at 0.5 removes 2; a single used spot
		// removes none.
		int amtToRemove = (int)(percent * (usedGoopSpots.Count));

		for (int i = 0; i < amtToRemove; i++)
		{
			// Spots are freed oldest first, since new ones are appended to the end.
			GameObject goopSpot = usedGoopSpots[0];
			usedGoopSpots.Remove(goopSpot);
			unusedGoopSpots.Add(goopSpot);
			while (goopSpot.transform.childCount > 0)
			{
				GameObject goop = goopSpot.transform.GetChild(0).gameObject;
				// Unparenting lowers childCount right away; Destroy alone takes effect later, so
				// the while loop would not end.
				goop.transform.parent = null;
				Destroy(goop);
			}
		}

	}

}
