/*
 * Stuff item subtype with no members of its own; it behaves exactly like StuffItem.
 */
using UnityEngine;

public class ItemResetPGem : StuffItem {

}
