/*
 * Serializable entry pairing a weight with a posyNum for PPDemo's price estimate.
 */
using System;

[Serializable]
public class PPEntity {
	public float weight = 1;//权重
	public int posyNum;
}
