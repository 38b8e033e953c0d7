/*
 * Chooses the win view by looking up the map's unlock hero in the save archive. If the hero is
 * found, the unlock panel is shown; otherwise the plain reward panel is shown.
 */
using UnityEngine;

public class FResultWinPanel : MonoBehaviour
{
    public FResultWinHasHeroPanel hasHeroPanel;
    public FResultWinNoHeroPanel noHeroPanel;

    public void Render()
    {
        HeroEntity unlockHero = GameManager.archive.GetHero(FBattleManager.instance.mapData.unLockHero);
        if (unlockHero != null)
        {
            hasHeroPanel.gameObject.SetActive(true);
            noHeroPanel.gameObject.SetActive(false);
            hasHeroPanel.Render(unlockHero);
        }
        else
        {
            hasHeroPanel.gameObject.SetActive(false);
            noHeroPanel.gameObject.SetActive(true);
            noHeroPanel.Render();
        }
    }
}
