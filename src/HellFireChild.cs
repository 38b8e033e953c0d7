/*
 * Each frame, triggers the parent animation's skill once for each live enemy of its camp that
 * comes within radius; the list of hit characters blocks repeats.
 */
using System.Collections.Generic;
using UnityEngine;

public class HellFireChild : MonoBehaviour {
    public HellFireEffectAnimation effectAni;

    public float radius=0.5f;
    private float _radiusSqr;
    private List<BaseCharactor> _enimies = new List<BaseCharactor>();
    private BaseCharactor temp;
    void Awake() {
        // Squared radius is taken once here, so later changes to radius have no effect.
        _radiusSqr = radius * radius;
    }

    void Update() {
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
            temp = GameScriptManager.instance.allChasList[i];
            if(temp != null  && temp.camp != effectAni.camp && !temp.dead && !_enimies.Contains(temp)) {
                // The Vector3 difference converts to Vector2, so z is ignored.
                if(Vector2.SqrMagnitude(temp.transform.position-transform.position) < _radiusSqr) {
                    _enimies.Add(temp);
                    effectAni.TriggerSkill(temp);
                }
            }
        }
    }


}
