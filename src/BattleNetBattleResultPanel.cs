/*
 * End-of-battle panel singleton. Win, Fail and Draw each show one logo and play a sound, then
 * after a configured delay fill in the score change and per-hero damage bars and trigger the
 * animator bool. The Debug variants show the same logo and animation after the delay but skip the
 * score and hero rendering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleNetBattleResultPanel : MonoBehaviour {
	public SoundData windSound;
	public SoundData failSound;
	public SoundData drawSound;
    [Tooltip("胜利面板显示延迟")]
	public float winPanelShowDelay;
    [Tooltip("失败面板显示延迟")]
    public float failPanelShowDelay;
    [Tooltip("平局面板显示延迟")]
    public float drawPanelShowDelay;
	public Text score;
	public FDetailHeroBtt[] heroBtts = new FDetailHeroBtt[5];
	public GameObject winLogo;
	public GameObject failLogo;
	public GameObject drawLogo;
    public string aniParam = "battleWin";
	Animator ani;
	static BattleNetBattleResultPanel _instance;

	public static BattleNetBattleResultPanel instance
	{
		get{ return _instance; }
	}

	void Awake()
	{
		ani = GetComponent<Animator> ();
		gameObject.SetActive (false);
		_instance = this;
	}

    public void DebugWin()
    {
        GlobalSoundManager.instance.PlaySound(windSound);
        winLogo.SetActive(true);
        failLogo.SetActive(false);
        drawLogo.SetActive(false);
        Invoke("ShowDebug", winPanelShowDelay);        
    }

    public void DebugFail()
    {
        GlobalSoundManager.instance.PlaySound(failSound);
        winLogo.SetActive(false);
        failLogo.SetActive(true);
        drawLogo.SetActive(false);
        Invoke("ShowDebug", failPanelShowDelay);
    }

    public void DebugDraw()
    {
        GlobalSoundManager.instance.PlaySound(drawSound);
        winLogo.SetActive(false);
        failLogo.SetActive(false);
        drawLogo.SetActive(true);
        Invoke("ShowDebug", drawPanelShowDelay);
    }

    void ShowDebug()
    {
        gameObject.SetActive(true);        
        ani.SetBool(aniParam, true);
    }

    // 平局
    public void Draw()
    {
        winLogo.SetActive(false);
        failLogo.SetActive(false);
        drawLogo.SetActive(true);
        // The object is activated before StartCoroutine because Unity will not start a coroutine
        // on an inactive GameObject.
        gameObject.SetActive(true);
        GlobalSoundManager.instance.PlaySound(drawSound);
        // Draw passes score factor 0.5, Win passes 1 and Fail passes 0, and each goes on to
        // GlobalUtil.calBattleWinScore.
        StartCoroutine(DoShow(drawPanelShowDelay, 0.5f));
    }

	public void Win()
	{
		winLogo.SetActive (true);
		failLogo.SetActive (false);
		drawLogo.SetActive (false);
		gameObject.SetActive (true);
		GlobalSoundManager.instance.PlaySound(windSound);
		StartCoroutine (DoShow (winPanelShowDelay, 1));
	}

	public void Fail()
	{
		winLogo.SetActive (false);
		failLogo.SetActive (true);
		drawLogo.SetActive (false);
		gameObject.SetActive (true);
		GlobalSoundManager.instance.PlaySound(failSound);
		StartCoroutine (DoShow (failPanelShowDelay, 0));
	}
	
	IEnumerator DoShow(float delayTime, float scoreFactor)
	{
        // The set panel is hidden at once, before the delay starts.
        BattleNetUI.instance.HideSetPanel();
		yield return new WaitForSeconds(delayTime);
		int sValue = GlobalUtil.calBattleWinScore(GameManager.evbetoEntity.score, GameManager.matchEntity.evbeto.score, scoreFactor);
		// Negative ints already carry a minus sign when formatted, so only non-negative values get
		// a "+", and 0 shows as "+0".
		if(sValue>=0){
			score.text = "+" + sValue ;
		}else{
			score.text = string.Empty + sValue;
		}
		Render();
		gameObject.SetActive (true);
		ani.SetBool (aniParam, true);
	}

	void Render()
	{
		RenderHeroBtts ();
	}

	void RenderHeroBtts()
	{
		BattleResultData bData = null;
		bData = GameManager.instance.battleData;
		// If there is no battle data, the hero buttons keep whatever state they had.
		if (bData != null) {
			List<ChaBattleData> bList = new List<ChaBattleData>(bData.allianceBattleData.chaDataList);
			// maxSupply is the largest dealt or taken value across all allies and serves as the
			// shared scale for every bar. Dealt 300 with taken 500 and dealt 200 with taken 100
			// give 500.
			long maxSupply = 0;
			for (int i = 0; i < bList.Count; i++) {
				maxSupply = (long)Mathf.Max(bList[i].getHurtValue, maxSupply);
				maxSupply = (long)Mathf.Max(bList[i].outHurtValue, maxSupply);
			}

			// Slots beyond the number of allies are hidden, and allies beyond the slot count are
			// not shown.
			for (int i = 0; i < heroBtts.Length; i++) {
				if(i<bList.Count){
					heroBtts[i].Render(bList[i].chaName, bList[i].outHurtValue, bList[i].getHurtValue,maxSupply);
				}else{
					heroBtts[i].Hide();
				}
			}
		}
	}
}
