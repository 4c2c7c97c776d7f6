/*
 * A pickup that drifts left while bobbing and strips half the player's goop on contact. It moves
 * itself each frame and destroys itself once it leaves the camera's left side or after it hits the
 * player.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoopBGone : MonoBehaviour
{
	
	float yMin;
	float yMax;
	float elapsedTime = 0;
	float bobTime = 2;
	float xPerSecond = 4;
	
	// Use this for initialization
	void Start()
	{
		// The bob range is fixed from the spawn height: it goes from there to one unit above.
		yMin = this.transform.position.y;
		yMax = this.transform.position.y + 1;	
	}

	// Update is called once per frame
	void Update()
	{
		elapsedTime += Time.deltaTime;
		
		
		// PingPong runs 0 to 2 and back over 4 seconds, and Lerp clamps its input to 1, so the
		// pickup rises for 1s, holds at the top for 2s, then falls for 1s.
		this.transform.position = new Vector3(this.transform.position.x - xPerSecond * Time.deltaTime, Mathf.Lerp(yMin, yMax, Mathf.PingPong(elapsedTime,bobTime)));
		if(this.transform.position.x < Camera.main.BoundsMin().x - 1)
		{
			Destroy(this.gameObject);
		}
	}
	void OnCollisionEnter2D(Collision2D collision)
	{
		// Only the player clears goop; other contacts leave the pickup alive.
		if (collision.gameObject.tag == Player.Tag)
		{
			FindObjectOfType<Player>().RemoveGoopPercent(0.5f);
			Destroy(this.gameObject);

		}
	}
}
