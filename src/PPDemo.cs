/*
 * Inspector price estimator: ticking reset rescales the list's weights to sum to 100, then logs
 * the weighted average of p1Cost times 3^(posyNum-1).
 */
using UnityEngine;
using System.Collections.Generic;

public class PPDemo : MonoBehaviour
{
	public List<PPEntity> list = new List<PPEntity>();
	public float p10Cost = 100;//十连抽
	public float p1Cost;
	public bool reset;

	private float tempValue;

	private void Start ()
	{
		tempValue = Mathf.Pow(3,9);
	}

	private void Update ()
	{
		// p1Cost is p10Cost divided by 3^9, e.g. 100 / 19683 ≈ 0.00508.
		p1Cost = p10Cost/tempValue;
		if(reset)
		{
			reset = false;
			//归一化
			float total = 0;
			for (int i = 0; i < list.Count; i++) {
				total += list[i].weight;
			}
			for (int i = 0; i < list.Count; i++) {
				list[i].weight = (list[i].weight*100)/total;
			}

			total = 100;//强制为100以下误差
			float k = 0;
			for (int i = 0; i < list.Count; i++) {
				k += GetPosyCost(list[i].posyNum) * list[i].weight;
			}
			k = k/total;
			Debug.Log("价格为:" + k);
		}
	}

	private float GetPosyCost(int num)
	{
		return p1Cost * Mathf.Pow(3,num-1);
	}
}
