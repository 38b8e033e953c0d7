/*
 * A property row for a set bonus. The set label's original text is a template whose countParam
 * marker is replaced with the required count, and disabled bonuses are drawn in one gray color.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuitPropertyRect : PropertyRect
{
		public Text setLabel;
		public Color disabledColor = Color.gray;
		public string countParam = "${c}";

		private string _orgSetLabelStr;

		private Color _orgLabelColor;
		private Color _orgSetLabelColor;
		private Color _orgValueColor;

		protected override void Awake ()
		{
				base.Awake ();
				_orgSetLabelStr = setLabel.text;

				_orgLabelColor = label.color;
				_orgSetLabelColor = setLabel.color;
				_orgValueColor = value.color;
		}

		public void SetProperty (string p, string v, string setCount, bool enableProperty)
		{
				label.text = p;
				value.text = v;
				// The template captured in Awake is reused on each call, so later calls still find
				// the marker after the first replacement. For example, "${c} pieces" with "3"
				// gives "3 pieces".
				setLabel.text = _orgSetLabelStr.Replace (countParam, setCount);

				SetEnableProperty (enableProperty);

				ResetRect ();
		}

		private void SetEnableProperty (bool ep)
		{
				if (ep)
				{
						label.color = _orgLabelColor;
						setLabel.color = _orgSetLabelColor;
						value.color = _orgValueColor;
				} else
				{
						label.color = disabledColor;
						setLabel.color = disabledColor;
						value.color = disabledColor;
				}
		}
}
