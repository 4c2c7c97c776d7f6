/*
 * Sizes a UI bar to the player's health fraction by scaling the background's width. The Player is
 * found again every frame, because the ship is destroyed and re-created on death.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HealthMeter : MonoBehaviour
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
        player = FindObjectOfType<Player>();
        backgroundWidth = background.GetComponent<RectTransform>().sizeDelta.x;
        rectTransform = meter.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // While no Player exists, for example during the respawn delay, the else branch collapses
        // the bar to zero width.
        player = FindObjectOfType<Player>();
        if (player)
        {
            // Example: with a 150-wide background and 40 health, HealthPercent gives 0.4, so the
            // bar is 60 wide.
            rectTransform.sizeDelta = new Vector2(backgroundWidth * player.HealthPercent(), rectTransform.sizeDelta.y);
        }
        else
        {
            rectTransform.sizeDelta = new Vector2(0, rectTransform.sizeDelta.y);

        }
    }
}
