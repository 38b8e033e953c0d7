/*
 * Holds a click sound and nothing else.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUISimpleBtt : MonoBehaviour
{
	public SoundData clickSound;
}
