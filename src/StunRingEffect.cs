/*
 * Empty component that lets the stun ring prefab be referenced by type.
 */
using UnityEngine;

public class StunRingEffect : MonoBehaviour
{
}
