/*
 * Inspector-set UI data: a super pet name and two arrays of player icon sprites.
 */
using UnityEngine;

public class UIConfig : MonoBehaviour {
    public string superPetName;
    public Sprite[] playerIcons;//默认角色图标
    public Sprite[] superPlayerIcons;//购买了超级宠物的角色头像
}
