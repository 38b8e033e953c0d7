/*
 * Behaves exactly as SimpleBullet, adding nothing, under its own component type.
 */
using UnityEngine;

public class MagicBullet : SimpleBullet {
}
