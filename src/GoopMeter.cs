/*
 * Sizes a UI bar to the player's goop fraction each frame by scaling the background's width.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GoopMeter : MonoBehaviour
{

	public GameObject background;
	public GameObject meter;
	Player player;
	float backgroundWidth;
	RectTransform rectTransform;
	float height;
	// Use this for initialization
	void Start()
	{
		// The player lookup here is repeated every frame in Update, so only the width and rect
		// caching matter at start.
		player = FindObjectOfType<Player>();
		backgroundWidth = background.GetComponent<RectTransform>().sizeDelta.x;
		rectTransform = meter.GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update()
	{
		// The lookup is repeated every frame so the bar follows a newly respawned Player and drops
		// to zero while none exists.
		player = FindObjectOfType<Player>();
		if (player)
		{
			// Example: with a 200-wide background and a goop fraction of 0.3, the bar becomes 60
			// wide at its current height.
			rectTransform.sizeDelta = new Vector2(backgroundWidth * player.GoopPercent(), rectTransform.sizeDelta.y);
		}
		else
		{
			rectTransform.sizeDelta = new Vector2(0, rectTransform.sizeDelta.y);

		}
	}
}
