/*
 * Fills the fixed team slots from the archive's lastHeros in order and clears the slots past the
 * end of the list. The hero panel also uses this slot count as the maximum team size.
 */
using UnityEngine;

public class MainUIMissionSelectedHeroList : MonoBehaviour
{

    public MainUIMissionSelectedHeroHeadBtt[] selectedHeroBtts = new MainUIMissionSelectedHeroHeadBtt[3];

    public void Render()
    {
        for (int i = 0; i < this.selectedHeroBtts.Length; i++)
        {
            if (i < GameManager.archive.lastHeros.Count)
            {
                selectedHeroBtts[i].SetHero(GameManager.archive.GetHero(GameManager.archive.lastHeros[i]));
            }
            else
            {
                selectedHeroBtts[i].SetHero(null);
            }
        }

    }

}
