/*
 * A property row for an item slot with an optional icon and frame. SetNull turns it into a
 * grayed-out "slot not used" row with a localized label and an empty value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotPropertyRect : PropertyRect
{
		public Image icon;
		public Image frame;
		private Color defaultColor;
		public Color nullColor = Color.gray;
		public string notUseSlotTipKey = "item.notuseslot";

		protected override void Awake ()
		{
				base.Awake ();
				// The label's starting color is stored here so that SetProperty can undo the gray
				// color applied by SetNull.
				defaultColor = label.color;
		}

		public void SetProperty (string p, string v, Sprite pIcon, bool showFrame)
		{
				label.color = defaultColor;
				if (pIcon != null)
				{
						icon.gameObject.SetActive (true);
						icon.sprite = pIcon;
				} else
				{
						icon.gameObject.SetActive (false);
				}

				frame.gameObject.SetActive (showFrame);

				SetProperty (p, v);
		}

		public void SetNull ()
		{
				CheckInit ();
				label.color = nullColor;
				frame.gameObject.SetActive (true);
				icon.gameObject.SetActive (false);
				label.text = LanguageUtil.GetUIValue (notUseSlotTipKey);
				value.text = string.Empty;

				ResetRect ();
		}
}
