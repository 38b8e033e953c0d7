/*
 * Each frame eases this arrow's y toward the pose chosen by the parent MainUILeftWorkPanel's
 * bttIndex, and leaves x and z as they are.
 */
using UnityEngine;

public class LeftArrow : MonoBehaviour
{
	public Transform[] poses;
	MainUILeftWorkPanel leftPanel;
	float factor = 0.5f;
    void Start()
    {
    	leftPanel = GetComponentInParent<MainUILeftWorkPanel>();
    }
    
    void Update()
    {
    	if (leftPanel != null && leftPanel.bttIndex < poses.Length)
    	{
    		// With factor 0.5 the gap halves every frame, e.g. 8 units becomes 4, then 2.
    		float temp = Mathf.Lerp(transform.position.y, poses[leftPanel.bttIndex].position.y, factor);
    		Vector3 tempPos = transform.position;
    		tempPos.y = temp;
    		transform.position = tempPos;
    	}
    }
}
