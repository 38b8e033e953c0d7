/*
 * Every frame, shows the tip image while the HeroEquipmentTip instance reports a new item.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroEquipmentBttTip : MonoBehaviour
{
		public Image tip;

		void Update ()
		{
				if (HeroEquipmentTip.instance != null)
				{
						tip.gameObject.SetActive (HeroEquipmentTip.instance.newItem);
				}
		}
}
