/*
 * Gives a dropped item a twinkling star: the prefab loads once from Resources into a static cache,
 * Awake clones it as a child, Start tints it with NDropShowItem's color, and a coroutine keeps
 * moving and flashing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NDropItemFlash : MonoBehaviour {

	private ItemStar _flashStar;
	static private ItemStar starObj;

	public static ItemStar itemStarPre
	{
		get{
			if(starObj == null)
			{
				GameObject go = Resources.Load("EffectAnimations/star") as GameObject;
				if(go != null)
				{
					starObj = go.GetComponent<ItemStar>();
				}
			}
			return starObj;
		}
	}

	void Awake () 
	{
		ItemStar star = itemStarPre;
		if(star != null)
		{
			_flashStar = Instantiate(star) as ItemStar;
			_flashStar.transform.SetParent(transform);
			_flashStar.transform.localScale = Vector3.one;
			StartCoroutine(RandomPos());
		}
	}

	void Start () 
	{
		NDropShowItem item = this.GetComponent<NDropShowItem>();
		if(item != null)
		{
			_flashStar.SetColor(item.GetItemColor());
		}
	}

	IEnumerator RandomPos(){
		while(true)
		{
			float y = 0;
			// Alternates bands: above 0.27 moves to 0.08–0.27, otherwise to 0.27–0.46; x within
			// ±0.2, flashes 2–2.2 s apart.
			if(_flashStar.transform.localPosition.y > 0.27f)
			{
				y = Random.Range(0.08f,0.27f);
			}
			else
			{
				y = Random.Range(0.27f,0.46f);
			}
			_flashStar.transform.localPosition = new Vector3(Random.Range(-0.2f,0.2f),y,-0.1f);
			_flashStar.Shine();
			float waitTime = Random.Range(2f,2.2f);
			yield return new WaitForSeconds(waitTime);
		}
	}
}
