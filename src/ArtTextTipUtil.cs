/*
 * Singleton that pools ArtText pieces per id and pools ArtTextTip containers, turning numbers and
 * tags into floating tips at world positions. Each Show* method builds a list of pieces through
 * GetTextFromPool, and Show then takes a tip from the pool, positions it and starts it. Each tip
 * later calls ReleaseArtTextTip, which sends its pieces back through ReleaseArtText. Both pools
 * are capped, and a release past a cap destroys the object instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtTextTipUtil : MonoBehaviour {

	/// <summary>
	/// Shared scratch reference reused by the pool methods; it carries no meaning between calls.
	/// </summary>
	List<ArtText> tempList;
	List<ArtTextTip> tipPool = new List<ArtTextTip> ();
	Dictionary<string, ArtText>  artTextPresMap = new Dictionary<string, ArtText>();
	/// <summary>
	/// Inactive pieces keyed by id. A key exists only after a piece with that id has been
	/// requested, so ReleaseArtText destroys pieces whose id was never requested.
	/// </summary>
	Dictionary<string, List<ArtText>> artTextpools = new Dictionary<string, List<ArtText>> ();
	public List<ArtText> artTextPres = new List<ArtText>();
	public static ArtTextTipUtil instance;
	public int artTextPoolMaxSize = 15;
	public int tipPoolMaxSize = 10;
	public ArtTextTip artTextTipPre;

	void Awake()
	{
		// Ids must be unique: Dictionary.Add throws on a duplicate, which stops Awake before
		// instance is set.
		for (int i = 0; i < artTextPres.Count; i++) {
			artTextPresMap.Add(artTextPres[i].id, artTextPres[i]);
		}
		instance = this;
	}

	/// <summary>
	/// 从池中获取一个ArtText，若池为空，则从Pres里面取
	/// </summary>
	/// <returns>The text from pool.</returns>
	/// <param name="textId">Text identifier.</param>
	ArtText GetTextFromPool(string textId)
	{
		// Precondition: textId has either a pooled piece or a prefab in artTextPresMap; otherwise
		// text stays null and the activation below throws.
		if (!artTextpools.ContainsKey(textId)) {
			tempList = new List<ArtText>();
			artTextpools.Add(textId, tempList);
		}
		tempList = artTextpools[textId];
		ArtText text = null;
		if(tempList.Count>0){
			text = tempList[0];
			tempList.Remove(text);
		}else if(artTextPresMap.ContainsKey(textId)){
			text = Instantiate(artTextPresMap[textId]);
			text.transform.SetParent(transform);
		}
		text.gameObject.SetActive(true);
		return text;
	}

	public void ReleaseArtText(ArtText aText)
	{
		if(artTextpools.ContainsKey(aText.id)){
			tempList = artTextpools[aText.id];
			// Each id keeps at most artTextPoolMaxSize inactive pieces (15 by default), and extra
			// pieces are destroyed.
			if(tempList.Count >= artTextPoolMaxSize){
				Destroy(aText.gameObject);
			}else{
				tempList.Add(aText);
				aText.transform.SetParent(transform);
				aText.gameObject.SetActive(false);
			}
		}else{
			Destroy(aText.gameObject);
		}
	}

	ArtTextTip GetTipFromPool()
	{
		ArtTextTip tip = null;
		if(tipPool.Count>0){
			tip = tipPool[0];
			tipPool.Remove(tip);
		}else{
			tip = Instantiate(artTextTipPre);
			tip.transform.SetParent(transform);
		}
		tip.gameObject.SetActive (true);
		return tip;
	}

	public void ReleaseArtTextTip(ArtTextTip tip)
	{
		// Detaching first unparents the pieces, so destroying the tip cannot take them with it.
		// ReleaseArtText then reparents the kept pieces under this object.
		tip.transform.DetachChildren ();
		// 释放tip里面的artText
		for (int i = 0; i < tip.artTexts.Count; i++) {
			ReleaseArtText(tip.artTexts[i]);
		}
		// Clearing leaves the tip with no references to pieces that the pool now owns.
		tip.artTexts.Clear ();

		// At most tipPoolMaxSize tips (10 by default) are kept, and extra tips are destroyed.
		if(tipPool.Count>=tipPoolMaxSize){
			Destroy(tip.gameObject);
		}else{
			tipPool.Add(tip);
			tip.gameObject.SetActive(false);
		}
	}

	public void ShowCure(Vector3 worlPosition, int value)
	{
		// Negative values show nothing, while zero shows a single "0".
		if(value<0){
			return;
		}
		List<ArtText> list = ParseNumber(value);
		Show (list, worlPosition, GameInitConfigUtil.config.cureColor, GameInitConfigUtil.config.cureATScaleMul);
	}

	public void ShowNoramlHurt(Vector3 worlPosition, int value)
	{
		ShowNormalHurtWithColor (worlPosition, value, GameInitConfigUtil.config.normalHurtColor);
	}

	public void ShowSpecialCritHurt(Vector3 worlPosition, int value)
	{
		ShowSpecialCritHurt (worlPosition, value, GameInitConfigUtil.config.specialCritHurtColor);		
	}

	public void ShowSpecialCritHurt(Vector3 worlPosition, int value, Color color)
	{
		if(value<0){
			return;
		}

		List<ArtText> list = ParseNumber(value);
		Show (list, worlPosition, color, GameInitConfigUtil.config.specialCritATScaleMul);;		
	}

	public void ShowNormalHurtWithColor( Vector3 worlPosition, int value, Color color)
	{
		if(value<0){
			return;
		}
		List<ArtText> list = ParseNumber(value);
		Show (list, worlPosition, color, GameInitConfigUtil.config.normalATScaleMul);
	}

	public void ShowGold(Vector3 worlPosition, int value)
	{
		if(value<0){
			return;
		}
		// Both of the following inserts go to index 0, so the icon ends up first: 25 becomes gold,
		// +, 2, 5.
		List<ArtText> list = ParseNumber(value);
		// 插一个+号
		list.Insert(0, GetTextFromPool("+"));
		// 插入一个gold图标
		list.Insert(0, GetTextFromPool("gold"));
		worlPosition += GameInitConfigUtil.config.goldShowOffset;
		Show(list, worlPosition, GameInitConfigUtil.config.goldTipColor, GameInitConfigUtil.config.goldATScaleMul, GameInitConfigUtil.config.goldShowDelayTime);
	}

	public void ShowDiamond(Vector3 worlPosition, int value)
    {
        if (value < 0)
        {
            return;
        }
        List<ArtText> list = ParseNumber(value);
        // 插一个+号
        list.Insert(0, GetTextFromPool("+"));
        // 插入一个diamond图标
        list.Insert(0, GetTextFromPool("diamond"));
        worlPosition += GameInitConfigUtil.config.diamondShowOffset;
        Show(list, worlPosition, GameInitConfigUtil.config.diamondTipColor, GameInitConfigUtil.config.diamondATScaleMul, GameInitConfigUtil.config.diamondShowDelayTime);
    }

    public void ShowPowerBean(Vector3 worlPosition, int value)
    {
        if (value < 0)
        {
            return;
        }
        List<ArtText> list = ParseNumber(value);
        // 插一个+号
        list.Insert(0, GetTextFromPool("+"));
        // 插入一个powerBean图标
        list.Insert(0, GetTextFromPool("powerBean"));
        worlPosition += GameInitConfigUtil.config.powerBeanShowOffset;
        Show(list, worlPosition, GameInitConfigUtil.config.powerBeanTipColor, GameInitConfigUtil.config.powerBeanATScaleMul, GameInitConfigUtil.config.powerBeanShowDelayTime);
    }

    public void ShowPhyPower(Vector3 worlPosition, int value)
    {
        if (value < 0)
        {
            return;
        }
        List<ArtText> list = ParseNumber(value);
        // 插一个+号
        list.Insert(0, GetTextFromPool("+"));
        // 插入一个phyPower图标
        list.Insert(0, GetTextFromPool("phyPower"));
        worlPosition += GameInitConfigUtil.config.phyPowerShowOffset;
        Show(list, worlPosition, GameInitConfigUtil.config.phyPowerTipColor, GameInitConfigUtil.config.phyPowerATScaleMul, GameInitConfigUtil.config.phyPowerShowDelayTime);
    }

    public void ShowMiss(Vector3 worlPosition)
	{
		List<ArtText> list = new List<ArtText> ();
        list.Add(GetTextFromPool("miss"));
        worlPosition += GameInitConfigUtil.config.missShowOffset;
        Show (list, worlPosition, GameInitConfigUtil.config.missTipColor, GameInitConfigUtil.config.missATScaleMul, GameInitConfigUtil.config.missShowDelayTime);
	}

    public void ShowUpLevel(Vector3 worlPosition)
    {
        List<ArtText> list = new List<ArtText>();
        list.Add(GetTextFromPool("upLevel"));
        worlPosition += GameInitConfigUtil.config.missShowOffset;
        Show(list, worlPosition, GameInitConfigUtil.config.upLevelTipColor, GameInitConfigUtil.config.upLevelATScaleMul, GameInitConfigUtil.config.upLevelShowDelayTime);
    }

    public void ShowExp(Vector3 worlPosition, int value)
	{
		if(value<0){
			return;
		}
		List<ArtText> list = ParseNumber(value);
		Show (list, worlPosition, GameInitConfigUtil.config.expTipColor, GameInitConfigUtil.config.goldATScaleMul);
	}

	public void ShowCrit(Vector3 worlPosition, int value)
	{
		if(value<0){
			return;
		}
		List<ArtText> list = ParseNumber(value);
		worlPosition += GameInitConfigUtil.config.critShowOffset;
		Show(list, worlPosition, GameInitConfigUtil.config.critTipColor, GameInitConfigUtil.config.critATScaleMul, GameInitConfigUtil.config.critShowDelayTime);
	}

	#region Show
	void Show(List<ArtText> list, Vector3 worlPosition, Color color, float scaleMul)
	{
		Show (list, worlPosition, color, scaleMul, 0);
	}

	void Show(List<ArtText> list, Vector3 worlPosition, Color color, float scaleMul, float delayTime)
	{
		ArtTextTip tip = GetTipFromPool();
		// Depth is forced to the main camera's z plus 5, whatever z the caller passed; Camera.main
		// must exist.
		worlPosition.z = Camera.main.transform.position.z+5;
		tip.transform.position = worlPosition;
		// delayTime is set after Init and before Begin, which reads it when scheduling DoBegin.
		tip.Init(list, color, scaleMul);
		tip.delayTime = delayTime;
		tip.Begin();
	}

	/// <summary>
	/// Parses the number,注意：本函数返回的list里面的元素加入顺序颠倒了。如：116解出来是1.1.6
	/// </summary>
	/// <returns>The number.</returns>
	/// <param name="value">Value.</param>
	List<ArtText> ParseNumber(int value)
	{
		if(value<0){
			return null;
		}
		// Digits are peeled from the low end and each is inserted at index 0, which leaves them in
		// reading order. For 116, the 6 goes in first, then a 1 before it, then another 1, giving
		// 1, 1, 6.
		List<ArtText> list = new List<ArtText> ();
		if(value>0){
			int oriValue = value;
			while(oriValue > 0){
				int yu = oriValue % 10;
				oriValue = oriValue / 10;
				list.Insert(0, GetTextFromPool(yu + string.Empty));
			}
		}else{
			// value = 0
			list.Add(GetTextFromPool("0"));
		}
		return list;
	}
	#endregion
}
