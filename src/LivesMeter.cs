/*
 * Shows one life icon per remaining life by switching icons on and off each frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LivesMeter : MonoBehaviour
{
    [SerializeField]
    GameObject[] Lives;

	// Update is called once per frame
	void Update () {
        for(int i=0; i < Lives.Length; i++)
        {
            // Icon i is shown while PlayerLives is greater than i. Example: 2 lives shows icons 0
            // and 1.
            if(LevelManager.Instance.PlayerLives > i)
            {
                Lives[i].SetActive(true);
            }
            else
            {
                Lives[i].SetActive(false);
            }
        }
	}
}
