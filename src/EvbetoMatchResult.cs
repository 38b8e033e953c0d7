/*
 * Serializable match result that ties a sub-archive id and character name to an EvbetoEntity and
 * its hero list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EvbetoMatchResult {
    public string subArchiveId;
    public string chaName;
    public EvbetoEntity evbeto;
    public List<HeroEntity> heros;
}
