/*
 * Slides this object along x to one of the xPosotions marks, moving lerpFactor of the remaining
 * gap each frame and stopping once within 0.01 units.
 */
using System.Collections;
using UnityEngine;

public class MainUIBottomArrow : MonoBehaviour
{
	[Range(0,1)]
	public float lerpFactor = 0.1f;
	public Transform[] xPosotions = new Transform[6];

	public void GoTo(int posIndex)
	{
		// Stopping by name first keeps only one run going, so a new target replaces the old one.
		StopCoroutine("DoGoTo");
		StartCoroutine("DoGoTo", posIndex);
	}

	IEnumerator DoGoTo(int posIndex)
	{
		float dis = 0;
		while(true)
		{
			dis = transform.position.x - xPosotions[posIndex].position.x;
			if (Mathf.Abs(dis) < 0.01f)
			{
				break;
			}

			float x = Mathf.Lerp(transform.position.x, xPosotions[posIndex].position.x, lerpFactor);
			Vector3 tempPos = transform.position;
			tempPos.x = x;
			transform.position = tempPos;
			yield return new WaitForEndOfFrame();
		}
	}
}
