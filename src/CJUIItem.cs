/*
 * Renders one achievement row by combining the saved entity, which holds the finish and receive
 * flags, with its definition from CJManager, which holds the icon, texts, reward and progress. The
 * row has three states: unfinished (with an optional progress bar), finished but unclaimed, and
 * claimed. Receive moves a row from the second state to the third and pays out the reward.
 */
using UnityEngine;

public class CJUIItem : MonoBehaviour 
{
	public static string diamondTipKey = "diamond.add";
	public UnityEngine.UI.Image icon;
	public UnityEngine.UI.Text cjName;
	public UnityEngine.UI.Text cjDes;
	public UnityEngine.UI.Text diamond;

	public GameObject barRoot;
	public RectTransform barRt;
	public float maxWidth;
	public UnityEngine.UI.Text finishProgress;

	public GameObject diamondRoot;

	public GameObject unFinishBtt;
	public GameObject finishBtt;
	public GameObject receiveBtt;

	[System.NonSerialized]
	public BaseCJEntity cjEntity; 
	/// <summary>
	/// Re-renders on every activation, so a reused row reflects flags that changed while it was
	/// hidden.
	/// </summary>
	void OnEnable()
	{
		if(cjEntity != null)
		{
			Render();
		}
	}

	public void SetCJEntity(BaseCJEntity cj)
	{
		cjEntity = cj;

		Render();
	}

	public void Render()
	{
		CJItem item = CJManager.instance.GetCj(cjEntity.cjName);
		icon.sprite = item.icon;
		cjName.text = item.GetShowAlias();
		cjDes.text = item.GetShowDes();
		diamond.text = item.diamond + string.Empty;
		diamondRoot.SetActive(true);
		if(!cjEntity.finish)
		{
			unFinishBtt.SetActive(true);
			finishBtt.SetActive(false);
			receiveBtt.SetActive(false);
			if(item.hasProgress)
			{
				barRoot.SetActive(true);
				
				Vector2 v = barRt.sizeDelta;
				// The bar width scales with the progress ratio; for example, maxWidth 300 with 25
				// of 100 done gives a width of 75.
				v.x = maxWidth * item.finishCount / item.totalCount;
				barRt.sizeDelta = v;

				finishProgress.text = item.finishCount + "/" + item.totalCount;
			}
			else
			{
				barRoot.SetActive(false);
			}
		}
		else
		{
			barRoot.SetActive(false);
			if(!cjEntity.receive)
			{
				unFinishBtt.SetActive(false);
				finishBtt.SetActive(true);
				receiveBtt.SetActive(false);
			}
			else
			{
				// A claimed reward hides the diamond amount.
				diamondRoot.SetActive(false);
				unFinishBtt.SetActive(false);
				finishBtt.SetActive(false);
				receiveBtt.SetActive(true);
			}
		}
	}

	public void Receive()
	{
		// The guard makes a second call do nothing, so the diamonds are granted only once per
		// achievement.
		if(cjEntity != null && cjEntity.finish && !cjEntity.receive)
		{
			CJItem item = CJManager.instance.GetCj(cjEntity.cjName);
			GameManager.archive.AddDiamond(item.diamond);
			cjEntity.receive = true;
			// The receive flag must be set before this recheck so that the archive sees the claim.
			GameManager.archive.cj.CheckHasNewCJ();
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(diamondTipKey) + item.diamond, FrameTipIcon.Happy);

			unFinishBtt.SetActive(false);
			finishBtt.SetActive(false);
			receiveBtt.SetActive(true);
			diamondRoot.SetActive(false);
		}
	}
}
