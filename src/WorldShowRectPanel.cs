/*
 * A row of indicator images: Select enlarges and recolors the image at one index and resets every
 * other image. Out-of-range indices change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldShowRectPanel : MonoBehaviour
{
		public Color selectedColor;
		public Color unSelectedColor;
		public Vector2 selectedSize = new Vector2 (14.4f, 14.4f);
		public Vector2 unSelectedSize = new Vector2 (8.8f, 8.8f);
		private Image[] _images;

		void Awake ()
		{
				// Passing true includes inactive children, so hidden images still count toward the
				// indices.
				_images = GetComponentsInChildren<Image> (true);
		}

		public void Select (int index)
		{
				if (index < 0 || index >= _images.Length)
				{
						return;
				}

				for (int i = 0; i < _images.Length; i++)
				{
						if (i == index)
						{
								_images [i].color = selectedColor;
								_images [i].GetComponent<RectTransform> ().sizeDelta = selectedSize;
						} else
						{
								_images [i].color = unSelectedColor;
								_images [i].GetComponent<RectTransform> ().sizeDelta = unSelectedSize;
						}
				}
		}
}
