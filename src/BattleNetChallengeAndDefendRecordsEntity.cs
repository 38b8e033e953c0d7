/*
 * Serializable container that pairs a sub-archive id with its lists of attack and defend battle
 * records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BattleNetChallengeAndDefendRecordsEntity {
    public List<EvbetoBattleEntity> attackList;
    public List<EvbetoBattleEntity> defendList;
    public string subArchiveId;
}
