/*
 * Base type for enemy projectiles that only carries their tag string.
 */
using UnityEngine;

public class EnemyMissile : MonoBehaviour
{
    public static string Tag = "EnemyMissile";
}
