/// <summary>
/// When worn by the hero named heroName, this sets alwaysCrazy on the first KanggoCrazySkill found.
/// OnDestroy clears it again, so the forced state lasts only as long as this effect.
/// </summary>
public class KanggoItemEffect : AEffect 
{
    public string heroName = "kanggo";
    private KanggoCrazySkill crazySkill;

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        if (charactor.charactorName == heroName)
        {
            for (int i = 0; i < charactor.skillManager.skills.Count; i++)
            {
                if (charactor.skillManager.skills[i] is KanggoCrazySkill)
                {
                    crazySkill = (KanggoCrazySkill)charactor.skillManager.skills[i];
                    crazySkill.alwaysCrazy = true;
                    break;
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        if(crazySkill != null)
        {
            crazySkill.alwaysCrazy = false;
        }
        base.OnDestroy();
    }
}
