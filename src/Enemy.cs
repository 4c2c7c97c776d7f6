/*
 * Base for enemies, storing the EnemyData that subclasses read in their own Setup overrides.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    protected EnemyData myData;
    public static string Tag = "Enemy";

    public virtual void Setup(EnemyData data)
    {
        myData = data;
    }
}
