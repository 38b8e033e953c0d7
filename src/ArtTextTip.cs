/*
 * Lays a row of ArtText pieces out centred on this object. After delayTime it shows the row with
 * the scale and rise animations, then hands itself back to ArtTextTipUtil after showTime. Init
 * must run before Begin, because DoBegin hands the scale left by Init to miniScale.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtTextTip : MonoBehaviour {
	public MiniUp miniUp;
	public MiniScale miniScale;
	public float space;
	public float showTime;
	public float delayTime;
	List<ArtText> _artTexts = new List<ArtText>();
	Vector3 tempV = Vector3.zero;


	public void Release()
	{
		ArtTextTipUtil.instance.ReleaseArtTextTip(this);
	}


	public void Init(List<ArtText> artTextList)
	{
		Init(artTextList, 1f);
	}

	public void Init(List<ArtText> artTextList, float scaleMul)
	{
		Init(artTextList, GameInitConfigUtil.config.normalATColor, scaleMul);
	}

	public void Init(List<ArtText> artTextList, Color color, float scaleMul)
	{
		transform.localScale = Vector3.one;
		// An empty list returns here with scale one and nothing laid out.
		if(artTextList.Count==0){
			return;
		}
		_artTexts.Clear();
		float len = 0;
		for (int i = 0; i < artTextList.Count; i++) {
			len += artTextList[i].size.x;

		}

		len += (artTextList.Count - 1) * space;

		tempV = Vector3.zero;
		// Each piece is placed at its right edge minus half its width. Widths 1 and 2 with space
		// 0.5 give len 3.5, so curX starts at -1.75 and the centres land at -1.25 and 0.75,
		// keeping the row centred.
		float curX = -len/2f;
		for (int i = 0; i < artTextList.Count; i++) {
			_artTexts.Add(artTextList[i]);
			artTextList[i].transform.SetParent(transform);
			curX += artTextList[i].size.x;
			if (i > 0)
				curX += space;
			tempV.x = curX - artTextList[i].size.x/2f;
			artTextList[i].transform.localScale = Vector3.one;
			artTextList[i].transform.localPosition = tempV;
			artTextList[i].SetColor(color);
		}
		// The scale is applied last, so the positions above are set in unscaled local units and
		// scaled together.
		transform.localScale = Vector3.one * scaleMul;
	}

	public void Begin()
	{
		gameObject.SetActive (false);
		Invoke ("DoBegin", delayTime);
	}

	void DoBegin()
	{
		gameObject.SetActive (true);
		miniScale.SetRawScale(transform.localScale);
		miniScale.Begin();
		miniUp.BeginUp();
		Invoke ("Release", showTime);
	}

	public List<ArtText> artTexts
	{
		get{ return _artTexts; }
	}
}
