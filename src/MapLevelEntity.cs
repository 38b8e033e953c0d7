/*
 * Per-map progress record keyed by mapName, holding the Normal finish flag, a new-map flag and the
 * finish and entry counters. Both constructors set the new-map flag.
 */
using System;

[Serializable]
public class MapLevelEntity:BaseEntity
{
    public string mapName;
    public bool normal;
    public bool newMap;
    public int finishCount;
    public int enterCount;
    public MapLevelEntity()
    {
        newMap = true;
    }
    public MapLevelEntity(string mapName)
    {
        this.mapName = mapName;
        newMap = true;
    }
}
