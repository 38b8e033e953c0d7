/*
 * Registers every achievement definition under this object into a name-keyed map and an ordered
 * list, and publishes itself through the static instance. In the main scene, Start removes saved
 * achievement records that have no definition and then asks the archive to recheck for new
 * achievements. Setting clean in the inspector runs that removal once more.
 */
using UnityEngine;
using System.Collections.Generic;

public class CJManager : MonoBehaviour
{
	public static CJManager instance;

	public Dictionary<string, CJItem> cjMap = new Dictionary<string, CJItem>();
	public List<CJItem> cjList = new List<CJItem>();
	public bool clean;
	public string finishPreKey = "finish.cj.pre";

	void Awake()
	{
		// Passing true includes inactive children, so definitions that start disabled are
		// registered too.
		CJItem[] cjs = GetComponentsInChildren<CJItem>(true);
		for(int i = 0; i < cjs.Length; i ++)
		{
			Register(cjs[i]);
		}
		instance = this;
	}

	void Start()
	{
		if(GameManager.inMainScene)
		{
			CleanBadCJ();
			GameManager.archive.cj.CheckHasNewCJ();
		}
	}

	public void Register(CJItem cj)
	{
		// The first item with a given name wins; later duplicates go into neither collection, so
		// the map and the list stay the same size.
		if(!cjMap.ContainsKey(cj.cjName))
		{
			cjMap.Add(cj.cjName, cj);
			cjList.Add(cj);
		}
	}

	public CJItem GetCj(string cjName)
	{
		if(cjMap.ContainsKey(cjName))
		{
			return cjMap[cjName];
		}
		return null;
	}

	public void FinishCJ(CJItem cj)
	{
		if(GameManager.archive.otherData.finishUIGuid || !GameManager.inMainScene)
		{
			FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(finishPreKey) + cj.GetShowAlias(),FrameTipIcon.Happy);
		}
	}

	void Update()
	{
		if(clean)
		{
			clean = false;
			CleanBadCJ();
			Debug.Log("完成清理无用成就");
		}
	}

	void CleanBadCJ()
	{
		if(GameManager.archive != null)
		{
			// Walks backwards so RemoveAt never shifts an entry that has not been visited yet.
			for(int i = GameManager.archive.cj.cjList.Count - 1; i >= 0; i --)
			{
				if(!cjMap.ContainsKey(GameManager.archive.cj.cjList[i].cjName))
				{
					Debug.Log("清理无用成就:" + GameManager.archive.cj.cjList[i].cjName);
					GameManager.archive.cj.cjList.RemoveAt(i);
				}
			}
		}
	}
}
