/*
 * Pulses the font size of the Text on the same object, stepping it one point at a time from the
 * base size to base*scale and back. Begin restarts the coroutine unless locked. SetFontSize
 * replaces the base size recorded in Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


    public class MiniTextScale : MonoBehaviour
    {
        public float scale = 1.2f;
        public float time = 1;
        public bool locked = false;

        private int _orgSize;
        private Text _text;

        void Awake()
        {
            _text = GetComponent<Text>();
            _orgSize = _text.fontSize;
        }

        public void SetFontSize(int fSize)
        {
            _orgSize = fSize;
        }

        public void Begin()
        {
            if (!locked)
            {
                StopCoroutine("ScaleToIEnumerator");
                StartCoroutine("ScaleToIEnumerator");

            }
        }

        IEnumerator ScaleToIEnumerator()
        {
            _text.fontSize = _orgSize;
            // Truncated to int, so small sizes can round back to the base: 4 * 1.2 gives 4, in
            // which case no branch runs and nothing animates.
            int targetSize = (int)(_orgSize * scale);

            yield return new WaitForEndOfFrame();

            if (targetSize > _orgSize)
            {
                // Each point waits t, and both loops include their endpoints. Example: base 20 and
                // scale 1.2 give 4 steps and t = 0.25 for time 1, making 10 waits, about 2.5
                // seconds.
                float t = time / (targetSize - _orgSize);
                for (int i = _orgSize; i <= targetSize; i++)
                {
                    _text.fontSize = i;
                    yield return new WaitForSeconds(t);
                }

                for (int i = targetSize; i >= _orgSize; i--)
                {
                    _text.fontSize = i;
                    yield return new WaitForSeconds(t);
                }
            }
            else if (targetSize < _orgSize)
            {
                float t = time / (_orgSize - targetSize);
                for (int i = _orgSize; i >= targetSize; i--)
                {
                    _text.fontSize = i;
                    yield return new WaitForSeconds(t);
                }

                for (int i = targetSize; i <= _orgSize; i++)
                {
                    _text.fontSize = i;
                    yield return new WaitForSeconds(t);
                }
            }
        }
    }
