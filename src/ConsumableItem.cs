/*
 * A MonoBehaviour whose Start and Update are empty; it holds no data or logic.
 */
using UnityEngine;

public class ConsumableItem : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
