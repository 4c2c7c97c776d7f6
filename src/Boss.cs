/*
 * Empty base for boss components; Betzy and GoopKing derive from it.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{

}
