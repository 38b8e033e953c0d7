/*
 * Bag item panel with no behavior beyond its UIBagItemPanel base.
 */
using UnityEngine;

public class MainUIHeroBagPanel : UIBagItemPanel {
	
}
