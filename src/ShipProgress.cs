using UnityEngine;
using UnityEngine.UI;

public class ShipProgress : MonoBehaviour {

    [SerializeField]
    Slider slider;

	// Update is called once per frame
	void Update () {
        // This needs LevelManager.Instance to be set before this Update runs.
        slider.value = LevelManager.Instance.ProgressPercent();
	}
}
