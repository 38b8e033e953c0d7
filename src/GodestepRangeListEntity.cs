/*
 * Serializable wrapper around a list of EvbetoEntity.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class GodestepRangeListEntity {
    public List<EvbetoEntity> list;
}
