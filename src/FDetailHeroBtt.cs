/*
 * Renders one hero's damage dealt and damage taken, both as numbers and as two bars scaled against
 * a shared maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class FDetailHeroBtt : MonoBehaviour {

	public Image icon;

	public RectTransform outHurtRt;
	public RectTransform getHurtRt;

	public Text outHurtCount;
	public Text getHurtCount;

	float maxWidth = 0;

	public void Render(string heroName, long outHurtValue, long getHurtValue, long maxValue){
		Show ();
		// The bar's width is captured on the first Render, before any resizing, and used as full
		// length. For example, maxWidth 200, outHurtValue 50 and maxValue 100 give a width of 100.
		if (maxWidth == 0) {
			maxWidth = outHurtRt.sizeDelta.x;
		}

		// An unknown hero name leaves the row shown with its previous icon, texts and bar sizes.
		BaseCharactor bc = HeroResourceManager.GetHero (heroName);
		if (bc != null) {
			icon.sprite = bc.icon;
			outHurtCount.text = outHurtValue + string.Empty;
			getHurtCount.text = getHurtValue + string.Empty;



			Vector2 size = outHurtRt.sizeDelta;
			size.x = maxWidth * ((float)outHurtValue / maxValue);
			outHurtRt.sizeDelta = size;

			size = getHurtRt.sizeDelta;
			size.x = maxWidth * ((float)getHurtValue / maxValue);
			getHurtRt.sizeDelta = size;
		}
	}

	public void Hide(){
		outHurtCount.gameObject.SetActive (false);
		getHurtCount.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	public void Show(){
		outHurtCount.gameObject.SetActive (true);
		getHurtCount.gameObject.SetActive (true);
		gameObject.SetActive (true);
	}

}
