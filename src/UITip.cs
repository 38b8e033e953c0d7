/*
 * A tooltip whose height grows by heightPerRow for each text line beyond the first, starting from
 * the _oriSize held by BaseTip.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITip : BaseTip
{
		private Text _text;
		public float heightPerRow = 20f;

		protected override void Awake ()
		{
				base.Awake ();
				_text = GetComponentInChildren<Text> ();
		}

		public void SetTip (string tip)
		{
				_text.text = tip;
		}

		public void Show (string tip, Vector2 position)
		{
				_text.text = tip;
				CalRect ();
				CalPosition (position);
		}

		protected virtual void CalRect ()
		{
				string tip = _text.text;
				string[] tipRow = tip.Split ('\n');
				int rowCount = tipRow.Length;
				Vector2 size = new Vector2 (_oriSize.x, _oriSize.y);
				if (rowCount > 1)
				{
						// Three lines with the default heightPerRow of 20 add 40 to the height.
						size.y += (rowCount - 1) * heightPerRow;
				}
				_rt.sizeDelta = size;
		}
}
