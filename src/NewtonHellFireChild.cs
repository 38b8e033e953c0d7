/*
 * A hit probe for a hell-fire effect: each frame it scans all characters and reports to the parent
 * effect each living character of another camp whose position comes within radius of this object,
 * at most once per character for this probe's lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewtonHellFireChild : MonoBehaviour
{
    public NewtonHellFireEffect effect;
    private float _radiusSqr;
    public float radius = 0.5f;


    void Awake()
    {
        // Squared once so Update can compare squared distances without a square root; radius
        // changes after Awake are not picked up.
        _radiusSqr = radius*radius;
    }

    private List<BaseCharactor> _enimies = new List<BaseCharactor>();
    private BaseCharactor temp;

    void Update()
    {
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (temp!=null)
            {
                if (temp.camp != effect.camp)
                {
                    if (!temp.dead)
                    {
                        if (!_enimies.Contains(temp))
                        {
                            // The Vector3 difference converts to Vector2, so only x and y count.
                            if (Vector2.SqrMagnitude(temp.transform.position - transform.position) < _radiusSqr)
                            {
                                _enimies.Add(temp);
                                effect.OnHit(temp);
                            }
                        }
                    }
                }
            }
        }
    }
}
