/*
 * Grants diamonds or gold after a landed plain normal attack by a non-mirrored alliance character,
 * shows the amount above the attacker and adds it to the archive when one exists.
 */
using UnityEngine;

public class AlchemyEffect : AEffect {
    public float diamondPercent;
    public float goldPercent;
    public int minDiamond;
    public int maxDiamond;
    public int minGold;
    public int maxGold;
    protected override void OnSetCha(BaseCharactor charactor) {
        base.OnSetCha(charactor);
        if (!cha.iSMirroring) {
            charactor.AddOnAfterAttackEvent(OnAfterAttack);
        }
    }

    private void OnAfterAttack(HurtData hd) {
        if (BattleNetGameManager.instance == null) {//练功模式下才能获取
            if (!hd.miss && hd.from != null && hd.from.camp == CampType.Alliance && !hd.from.iSMirroring && hd.skill == null && hd.effect == null &&hd.fromType== HurtFromType.NormalAttack ) {
                // Percent values run 0 to 100; gold is rolled only when the diamond roll fails, so
                // diamondPercent 10 and goldPercent 50 give gold 45% of the time. The int Range
                // excludes its maximum: min 1, max 5 yields 1 to 4.
                if (Random.Range(0f, 100f) < diamondPercent) {
                    int n = Random.Range(minDiamond, maxDiamond);
                    ArtTextTipUtil.instance.ShowDiamond(hd.from.headPoint.position, n);
                    if(GameManager.archive!= null) GameManager.archive.AddDiamond(n);
                } else if (Random.Range(0f, 100f) < goldPercent) {
                    int n = Random.Range(minGold, maxGold);
                    ArtTextTipUtil.instance.ShowGold(hd.from.headPoint.position, n);
                    if (GameManager.archive != null) GameManager.archive.AddGold(n);
                }
            }
        }
    }

}
