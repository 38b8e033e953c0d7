/*
 * Only holds two corner Transform references for other code to read.
 */
using UnityEngine;


public class DynamicNoWalkBlock : MonoBehaviour {

    public Transform leftBottomPoint;
    public Transform rightTopPoint;
}
