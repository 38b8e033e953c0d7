using UnityEngine;

public class TipDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Left click shows a random gold amount from 0 to 99 at the clicked world point.
        if (Input.GetMouseButtonDown(0))
        {
            ArtTextTipUtil.instance.ShowGold(Camera.main.ScreenToWorldPoint(Input.mousePosition), UnityEngine.Random.Range(0, 100));
        }
	}
}
