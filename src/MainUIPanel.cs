/*
 * Abstract UIPanel subtype with no members; MainUIWholePanel derives from it.
 */
using UnityEngine;

public abstract class MainUIPanel : UIPanel
{
	
}
