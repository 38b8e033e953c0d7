/*
 * A click handler that clears the archive's defendTip flag when an archive exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleNetDefendBtt : MonoBehaviour
{
		public void OnClick ()
		{
				if (GameManager.archive != null)
				{
						GameManager.archive.defendTip = false;
				}
		}
}
