using UnityEngine;

// 镶嵌物  可以镶嵌到装备中从而修改装备属性
public class SlotItem : StuffItem {
}
