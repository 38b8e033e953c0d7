/*
 * Hero viewer panel. Choosing a character button spawns a display copy of that hero's prefab at
 * chaShowPos and fills the stat texts and skill buttons from that copy. The currentChaBtt setter
 * is the entry point: it destroys the old copy and calls InstantiateCha, which places the copy and
 * then runs RefreshChaProperty. Show asks either the remembered button or the first button with a
 * hero to Select, and Hide destroys the copy. Init must run before any refresh, because it
 * collects and numbers the skill buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
public class MainUIBaikePanel : MainUIWorkPanel
{
    public Text chaName;
    public Text level;
    public Text chaIntro;
    public Text attackPower;
    public GameObject magicAttackPowerLable;
    public GameObject phyAttackPowerLable;
    public Text attackSpeed;
    public Text maxHp;
    public Text armor;
    public Text magicResistance;
    public Transform chaShowPos;
    public float chaShowPosZ = -85;
    /// <summary>
    /// Filled by Init and matched by position to the hero's skill list in RefreshChaProperty.
    /// </summary>
    private MainUIBaikeSkillShowBtt[] skillBtts;
    public MainUIBaikeChasList chaList;
    public MainUIBaikeSkillInfoPanel skillInfoTipPanel;
    private MainUIBaikeChaBtt _currentChaBtt;
    public MainUIBaikeChaBtt currentChaBtt
    {
        get { return _currentChaBtt;
        }
        set
        {
            // Rebuilds when the button changes or when no copy exists, so setting the same button
            // again respawns a copy that Hide destroyed.
            if (_currentChaBtt != value || _currentChaInstance == null)
            {
                if (_currentChaInstance != null)
                {
                    GameObject.Destroy(_currentChaInstance.gameObject);
                }
                // Assigned before InstantiateCha because that method reads _currentChaBtt to pick
                // the prefab.
                _currentChaBtt = value;
                InstantiateCha();
            }
        }
    }
    private BaseCharactor _currentChaInstance;

    private static MainUIBaikePanel _instance;
    private void Awake()
    {
        _instance = this;
    }

    public static MainUIBaikePanel instance
    {
        get { return _instance; }
    }

    private void Check()
    {
        // With no remembered button, the first button in list order that has a hero is selected;
        // if none has one, nothing is selected.
        if (_currentChaBtt == null)
        {
            for (int i = 0; i < chaList.allBtts.Count; i++)
            {
                if (chaList.allBtts[i].hero != null)
                {
                    chaList.allBtts[i].Select();
                    break;
                }
            }
        }
        else
        {
            _currentChaBtt.Select();

        }
    }

    public override void Show()
    {
        if (UIShow())
        {
            gameObject.SetActive(true);
            Check();
        }

    }

    public void RefreshChaProperty()
    {
        if (_currentChaInstance != null)
        {
            chaName.text = _currentChaInstance.GetAlias();
            level.text = _currentChaInstance.property.level + "";
            chaIntro.text = _currentChaInstance.GetDes();
            if (_currentChaInstance.normalAttackIsMagic)
            {
                magicAttackPowerLable.SetActive(true);
                phyAttackPowerLable.SetActive(false);
            }
            else
            {
                magicAttackPowerLable.SetActive(false);
                phyAttackPowerLable.SetActive(true);
            }
            // Attack is shown as attackPower minus and plus attackPowerWave, each truncated to
            // int; for example, 50 with a wave of 5 shows 45-55.
            int attackPowerMin = (int)(_currentChaInstance.property.attackPower - _currentChaInstance.property.attackPowerWave);
            int attackPowerMax = (int)(_currentChaInstance.property.attackPower + _currentChaInstance.property.attackPowerWave);
            attackPower.text = attackPowerMin + "-" + attackPowerMax;
            // One decimal place; Math.Round uses banker's rounding by default, so 1.25 shows as
            // 1.2.
            attackSpeed.text = System.Math.Round(_currentChaInstance.property.attackSpeed, 1) + "";
            maxHp.text = ((int)_currentChaInstance.property.maxHealth) + "";
            armor.text = ((int)_currentChaInstance.property.armor) + "";
            magicResistance.text = ((int)_currentChaInstance.property.magicResistance) + "";

            // Buttons beyond the hero's skill count get null, which hides them.
            for (int i = 0; i < skillBtts.Length; i++)
            {
                if(i < _currentChaInstance.skillManager.skills.Count)
                {
                    skillBtts[i].SetSkill(_currentChaInstance.skillManager.skills[i]);
                }
                else
                {
                    skillBtts[i].SetSkill(null);
                }
            }
        }
        else
        {
            // Without a copy, every field resets to empty or zero and the physical attack label is
            // shown.
            chaName.text = string.Empty;
            level.text = "0";
            chaIntro.text = string.Empty;
            magicAttackPowerLable.SetActive(false);
            phyAttackPowerLable.SetActive(true);
            attackPower.text = "0";
            attackSpeed.text = "0";
            maxHp.text = "0";
            armor.text = "0";
            magicResistance.text = "0";
            for (int i = 0; i < skillBtts.Length; i++)
            {
                skillBtts[i].SetSkill(null);
            }
        }
    }

    public void RandomPlayAni()
    {
        if (_currentChaInstance != null)
        {
            // Acts only while layer 0 is in the idle state, so a run or attack already playing is
            // not interrupted. Range(0, 2) returns 0 or 1, so the two choices are equally likely.
            if (_currentChaInstance.bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            {
                int rn = UnityEngine.Random.Range(0, 2);
                switch (rn)
                {
                    case 0 :
                        // Stopping first keeps at most one run coroutine alive, so a new run
                        // restarts the one-second timer.
                        StopCoroutine("RunIEnumerator");
                        StartCoroutine("RunIEnumerator");
                        break;
                    case 1 :
                        // The pending run is stopped so that its delayed Idle call cannot cut the
                        // attack short.
                        StopCoroutine("RunIEnumerator");
                        _currentChaInstance.behaviour.AttackOnce();
                        break;
                }
            }
        }
    }

    IEnumerator RunIEnumerator()
    {
        _currentChaInstance.behaviour.ShowRun();
        yield return new WaitForSeconds(1);
        _currentChaInstance.behaviour.Idle();
    }

    private void InstantiateCha()
    {
        if (_currentChaBtt != null && _currentChaBtt.hero != null)
        {
            BaseCharactor prefab = _currentChaBtt.hero;
            _currentChaInstance = GameObject.Instantiate(prefab) as BaseCharactor;
            MiniDepthSynchronizer mid = _currentChaInstance.GetComponent<MiniDepthSynchronizer>();
            mid.enabled = false;
            Vector3 pos = chaShowPos.position;
            pos.z = chaShowPosZ;
            _currentChaInstance.transform.position = pos;
            _currentChaInstance.enableCharactor = false;
            _currentChaInstance.healthBar.Hide();
            // Stats are refreshed on the copy before RefreshChaProperty copies them into the
            // texts.
            _currentChaInstance.property.RefreshFiled();
       
            RefreshChaProperty();
        }
    }

    public override void Hide()
    {
        if (UIHide())
        {
            gameObject.SetActive(false);
            // Only the copy is destroyed; the remembered button stays, so the next Show reselects
            // it.
            if (_currentChaInstance != null)
            {
                GameObject.Destroy(_currentChaInstance.gameObject);
            }
        }
    }


    public override void Init()
    {
        base.Init();
        chaList.Init();
        // The true argument includes inactive children, which is needed because SetSkill
        // deactivates unused buttons.
        skillBtts = GetComponentsInChildren<MainUIBaikeSkillShowBtt>(true);
        for (int i = 0; i < skillBtts.Length; i++)
        {
            skillBtts[i].index = i;
        }

    }
}
