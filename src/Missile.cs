/*
 * A player shot that flies right and destroys enemies or enemy missiles it touches, then removes
 * itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Missile : MonoBehaviour {

	[SerializeField]
	float xVelocity=5f;
	[SerializeField]
	float xMax=20f;
	/// <summary>
	/// Tag string used to identify this shot.
	/// </summary>
	public static string Tag = "PlayerMissile";
	

	// Update is called once per frame
	void Update () {
		Vector3 pos = this.transform.position;
		pos.x += xVelocity*Time.deltaTime;
		this.transform.position = pos;
		// The shot is removed once it passes xMax, even if it hit nothing.
		if(pos.x> xMax)
		{
			Destroy(this.gameObject);
		}
	}
	void OnCollisionEnter2D(Collision2D collision)
	{
		// An enemy missile and this shot destroy each other, with the goop-hit sound.
		if(collision.gameObject.tag == EnemyMissile.Tag)
		{
			Destroy(collision.gameObject);
            AudioManager.Instance.PlaySound(AudioManager.Instance.GoopHit);
			Destroy(this.gameObject);
			
		}
		else if(collision.gameObject.tag == Enemy.Tag)
		{
			// Hitting an enemy destroys both the enemy and the shot.
			Destroy(collision.gameObject);
            AudioManager.Instance.PlaySound(AudioManager.Instance.MinionDeath);
			Destroy(this.gameObject);
		}
	}

}
