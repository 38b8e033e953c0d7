/*
 * Serializable wrapper around a list of HeroEntity.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class EvbetoHeroListEntity {
    public List<HeroEntity> heros;
}
