/*
 * Recycles bullets made from one prefab: GetBullet reuses the oldest pooled bullet or instantiates
 * a new one, and each bullet hands itself back through its remove callback, which keeps up to
 * poolSize inactive bullets and destroys the rest.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BulletPool {
    public BaseBullet bulletPre;
    public int poolSize = 8;

    private List<BaseBullet> _pool = new List<BaseBullet>();


    public BaseBullet GetBullet() {
        BaseBullet tem = null;
        if (bulletPre != null) {
            if (_pool.Count > 0) {
                // Pooled bullets come back still inactive; activating them is left to the caller.
                tem = _pool[0];
                _pool.RemoveAt(0);
            } else {
                tem = GameObject.Instantiate<BaseBullet>(bulletPre);
                tem.OnRemoveEventProxy = OnBulletRemove;
            }
        }
        return tem;
    }

    private void OnBulletRemove(BaseBullet bullet) {
        if (_pool.Count < poolSize) {
            _pool.Add(bullet);
            bullet.gameObject.SetActive(false);
        } else {
            GameObject.Destroy(bullet.gameObject);
        }
    }

    public void ClearAll() {
        for (int i = 0; i < _pool.Count; i++) {
            if (_pool[i]) {
                GameObject.Destroy(_pool[i].gameObject);
            }
        }
        _pool.Clear();
    }
}
