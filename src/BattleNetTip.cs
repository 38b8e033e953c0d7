/*
 * Every frame, copies the archive's defendTip flag onto the tip image's visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleNetTip : MonoBehaviour
{
		public Image tip;

		void Awake ()
		{
		}

		void Update ()
		{
				if (GameManager.archive != null)
				{
						tip.gameObject.SetActive (GameManager.archive.defendTip);
				}
		}
}
