/*
 * Shows the current hero's star count as up to five star images. Below five stars it also shows a
 * soul counter: owned souls over CharactorUtil.UpStarNeedSoulCount for the current star count.
 * Star colors follow the hero's main attribute type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIHeroStar : MonoBehaviour
{
	public GameObject starRoot;
	public Image star1;
	public Image star2;
	public Image star3;
	public Image star4;
	public Image star5;
	public Text soulCount;


	public Color strengthColor;
	public Color agilityColor;
	public Color iqColor;

	public void Refresh()
	{
		// Zero stars hides the whole star row.
		if (MainUIHeroPanel.instance.currentHero.starCount == 0)
		{
			starRoot.SetActive(false);
		}
		else 
		{
			starRoot.SetActive(true);
			if (MainUIHeroPanel.instance.currentHero.starCount == 1)
			{
				star1.gameObject.SetActive(true);
				star2.gameObject.SetActive(false);
				star3.gameObject.SetActive(false);
				star4.gameObject.SetActive(false);
				star5.gameObject.SetActive(false);
			}
			else if (MainUIHeroPanel.instance.currentHero.starCount == 2)
			{
				star1.gameObject.SetActive(true);
				star2.gameObject.SetActive(true);
				star3.gameObject.SetActive(false);
				star4.gameObject.SetActive(false);
				star5.gameObject.SetActive(false);
			}
			else if (MainUIHeroPanel.instance.currentHero.starCount == 3)
			{
				star1.gameObject.SetActive(true);
				star2.gameObject.SetActive(true);
				star3.gameObject.SetActive(true);
				star4.gameObject.SetActive(false);
				star5.gameObject.SetActive(false);
			}
			else if (MainUIHeroPanel.instance.currentHero.starCount == 4)
			{
				star1.gameObject.SetActive(true);
				star2.gameObject.SetActive(true);
				star3.gameObject.SetActive(true);
				star4.gameObject.SetActive(true);
				star5.gameObject.SetActive(false);
			}
			else
			{
				star1.gameObject.SetActive(true);
				star2.gameObject.SetActive(true);
				star3.gameObject.SetActive(true);
				star4.gameObject.SetActive(true);
				star5.gameObject.SetActive(true);
			}
		}

		// At five stars the soul counter is hidden and the colors are not set here, so they keep
		// whatever was last applied.
		if (MainUIHeroPanel.instance.currentHero.starCount == 5)
		{
			soulCount.gameObject.SetActive(false);
		}
		else
		{
			soulCount.gameObject.SetActive(true);
			// E.g. 12 souls at 2 stars shows "12/" followed by the requirement for 2 stars.
			soulCount.text = MainUIHeroPanel.instance.currentHero.soulcount + "/" + CharactorUtil.UpStarNeedSoulCount(MainUIHeroPanel.instance.currentHero.starCount);

			var type = MainUIHeroPanel.instance.currentHeroInstance.property.charactorType;
			Color color;
			// Strength and Agility get their own colors; any other type uses iqColor.
			if (type == CharactorType.Strength)
			{
				color = strengthColor;
			}
			else if (type == CharactorType.Agility)
			{
				color = agilityColor;
			}
			else
			{
				color = iqColor;
			}
			star1.color = color;
			star2.color = color;
			star3.color = color;
			star4.color = color;
			star5.color = color;
		}
	}
}
