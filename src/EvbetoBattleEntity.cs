/*
 * Serializable record of one battle: challenger and defender ids and names, icon, character name,
 * lock flag, score, ranking, result, message, a video flag and day/hour/minute/second fields.
 */
using System;

[Serializable]
public class EvbetoBattleEntity {
    public string vedioId;
    public string challengerId;
    public string defenderId;
    public string challengerName;
    public string defenderName;
    public string icon;
    public string chaName;
    public bool locked;
    public int score;
    public int ranking;
    public float result;
    public string msg;
    public bool hasVedio;
    public int day, hour, minute, second;
}
