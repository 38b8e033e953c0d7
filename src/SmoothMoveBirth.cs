/*
 * Slides a character to a point with its BaseCharactor disabled, shakes it, then re-enables it and
 * removes this component.
 */
using UnityEngine;
using System.Collections;

public class SmoothMoveBirth : MonoBehaviour {

    private BaseCharactor _cha;
    private float _speed = 4;
    private float _shakeTime =0.2f;
    public void Birth(Vector2 to) {
        _cha = GetComponent<BaseCharactor>();
        _cha.enableCharactor = false;
        StartCoroutine(DoBirth(to));
    }

    private IEnumerator DoBirth(Vector2 to) {
        Vector2 direction = to - (Vector2)transform.position;
        float dis = direction.magnitude;
        float moveDis = _speed * Time.deltaTime;
        // Stops once the next step would reach the target, and that last partial step is not
        // taken.
        while (dis > moveDis) {
            Vector3 pos = (Vector2)transform.position + direction / dis * moveDis;
            pos.z = pos.y;
            transform.position = pos;
            direction = to - (Vector2)transform.position;
            dis = direction.magnitude;
            moveDis = _speed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        _cha.Shake(_shakeTime);
        yield return new WaitForSeconds(_shakeTime);
        _cha.enableCharactor = true;
        // Removes only this component, not the GameObject.
        Destroy(this);
    }
}
