/*
 * Skill whose only logic maps 1-based levels onto a list of ValueLevelData entries at index level
 * minus one.
 */
using System.Collections.Generic;

public class ValueSkill : ABaseSkill
{
    public List<ValueLevelData> levelDatas = new List<ValueLevelData>();

    public override int CharactorLevelNeed(int level)
    {
        // Level 0 means not learned: it needs no character level and has no data.
        if (level == 0)
            return 0;
        else
            return levelDatas[level - 1].characorLevelNeed;
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Count;
    }

    public override object GetLevelData(int level)
    {
        if (level == 0)
            return null;
        else
            return levelDatas[level - 1];
    }
}
