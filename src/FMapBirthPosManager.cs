/*
 * When the map wakes, pairs each birth point with a ready point taken from two child objects, then
 * publishes itself through a static instance. Each pair is also sorted into the in-scene or
 * out-of-scene list according to its birth point's flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class FMapBirthPosManager : MonoBehaviour
{
    public static FMapBirthPosManager instance;

    [HideInInspector]
    public List<BirthData> births = new List<BirthData>();
    [HideInInspector]
    public List<BirthData> inSceneBirths = new List<BirthData>();
    [HideInInspector]
    public List<BirthData> outSceneBirths = new List<BirthData>();

    void Awake()
    {
        Transform t1 = transform.FindChild("birthPoints");
        Transform t2 = transform.FindChild("readyPoints");
        BirthOrReadyPos[] birthPoints = t1.GetComponentsInChildren<BirthOrReadyPos>();
        BirthOrReadyPos[] readyPoints = t2.GetComponentsInChildren<BirthOrReadyPos>();
        // Points are paired by child order and any extras in the longer group are dropped, so 5
        // birth points and 4 ready points give 4 pairs.
        int c = Mathf.Min(birthPoints.Length, readyPoints.Length);
        for (int i = 0; i < c; i++)
        {
            BirthData d = new BirthData();
            d.birthPoint = birthPoints[i];
            d.readyPoint = readyPoints[i];
            births.Add(d);
            if (d.birthPoint.inScenceBirth)
            {
                inSceneBirths.Add(d);
            }
            else
            {
                outSceneBirths.Add(d);
            }
        }

        instance = this;
    }
}
