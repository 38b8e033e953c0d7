/*
 * Wires the sibling Button's click to OnClick in Awake; the base OnClick is empty and virtual.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoBtt : MonoBehaviour
{
		public SoundData yesSound;
		public SoundData noSound;

		void Awake ()
		{
				Button btt = GetComponent<Button> ();

				btt.onClick.AddListener (OnClick);
		}

		public virtual void OnClick ()
		{
		}
}
