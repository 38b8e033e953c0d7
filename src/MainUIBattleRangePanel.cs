/*
 * Ranking tab that fetches the leaderboard from the server on the first Show while none is held,
 * then builds the range list from it.
 */
using UnityEngine;
using System.Collections;
using Syrivel.Utils;

public class MainUIBattleRangePanel : MainUIWorkPanel
{
	public MainUIBattleRangeList rangeList;
	GodestepRangeListEntity _rangeListEntity;
	public override void Show() {
		gameObject.SetActive (true);
		if(_rangeListEntity == null)
		{
			StartCoroutine("GetBoardListIEnumerator");
		}
	}
	public override void Hide() {
		gameObject.SetActive (false);
	}
	
	public override void Init() {

	}

	IEnumerator GetBoardListIEnumerator ()
	{
		WWWForm wf = new WWWForm ();
		WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + "game/newevbeto/getBoardList",wf);
		MainUIBattleNetPanel.instance.ShowLoadingPanel(true);
		yield return wp.www;
		yield return new WaitForSeconds(0.5f);
		MainUIBattleNetPanel.instance.ShowLoadingPanel(false);
		Debug.Log(wp.msg);
		// On a failed request nothing is built and the entity stays null, so the next Show tries
		// again.
		if (wp.status) {
			_rangeListEntity = (GodestepRangeListEntity)JsonUtil.DeserializeObject (wp.data, typeof(GodestepRangeListEntity));
			rangeList.Init(_rangeListEntity.list);
		}
	}
}
