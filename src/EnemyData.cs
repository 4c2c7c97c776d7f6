/*
 * Asset describing one enemy type: the level-distance window in which LevelManager may spawn it,
 * plus min/max ranges handed to Enemy.Setup.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName ="Asset/Enemy")]
public class EnemyData : ScriptableObject
{
	public GameObject enemyPrefab;
	public float startDistance;
	public float endDistance;
	public float xStartMin = 20, xStartMax = 22;
	public float minUpDownTime = 1, maxUpDownTime = 1.5f;
	public float minXVelocity = 2, maxXVelocity = 6;
	public float maxFireTime = 4, minFireTime = 2;
}
