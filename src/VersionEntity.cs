/*
 * Holds a serializable set of version numbers, one per content category, and compares them field
 * by field.
 */
using System;

[Serializable]
public class VersionEntity
{
    public int first;
    public int second;
    public int hero;
    public int monster;
    public int item;
    public int pskill;
    public int scene;
    public int mapui;
    public int mapinfo;

    /// <summary>
    /// This overloads rather than overrides object.Equals. It is true only when all nine fields
    /// match, and a null argument throws.
    /// </summary>
    public bool Equals(VersionEntity other)
    {
        bool result = false;
        if (first == other.first &&
            second == other.second &&
            hero == other.hero &&
            monster == other.monster &&
            item == other.item &&
            pskill == other.pskill &&
            scene == other.scene &&
            mapui == other.mapui &&
            mapinfo == other.mapinfo)
        {
            result = true;
        }
        return result;
    }
}
