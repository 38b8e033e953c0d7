/*
 * Fills one page of bag slot buttons. With N child buttons, page p shows bag indices p*N through
 * p*N+N-1; for example, page 2 with 12 buttons shows 24 to 35. Without an archive, every slot is
 * set empty.
 */
using UnityEngine;

public class UIItemPage : MonoBehaviour {

	//当前第几页
	[ReadOnly]
	public int pageNum;


	private UIBagItemBtt[] bagItemBtts = new UIBagItemBtt[12];


	void Awake () {
		bagItemBtts = GetComponentsInChildren<UIBagItemBtt>(true);
	}

	public void UpdateBagItems() {
		int startIndex = pageNum * bagItemBtts.Length;

		if(GameManager.archive != null) {
			for(int i = startIndex; i < startIndex + bagItemBtts.Length; i++) {
				bagItemBtts[i - startIndex].SetItem(GameManager.archive.bag.GetItemAt(i), i);
			}
		} else {
			for(int i = startIndex; i < startIndex + bagItemBtts.Length; i++) {
				bagItemBtts[i - startIndex].SetItem(null, i);
			}
		}
	}
}
