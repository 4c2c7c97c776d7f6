/*
 * Asset holding the boss prefab LevelManager spawns at level end.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Asset/BossData")]
public class BossData : ScriptableObject {
	public GameObject bossPrefab;
}
