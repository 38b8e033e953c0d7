/*
 * Tracks characters whose bodies enter or leave this trigger and sorts them into enemy or friend
 * lists by comparing camp with the owning character. Enter adds a character to the near list and
 * to one camp list once; exit removes it from both. Camps can change after entry, so
 * KownNearCharacotrs rebuilds both camp lists from the near list, and InEnimies and InFriends
 * recheck the current camp. The enimies and friends getters drop destroyed entries before
 * returning the live lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 基类触发 角色感应=================
/// </summary> 
           
public class BaseTrigger : MonoBehaviour {

    /// <summary>
    /// 设置角色参数
    /// </summary>
	public BaseCharactor charactor;

	/// <summary>
	/// Every camp comparison below uses this owner, so the trigger must sit under a BaseCharactor.
	/// </summary>
	void Awake () {
        charactor = transform.GetComponentInParent<BaseCharactor> ();
	}

    //===============================================================================
    //********************状态判断执行处理**********************
    /// <summary>
    /// 我方角色阵营和敌方角色阵营存储器
    /// </summary>
    public List<BaseCharactor> _enimies = new List<BaseCharactor>();
    /// <summary>
    /// 友方Team存储器
    /// </summary>
    /// <value>The _friends.</value>
    public List<BaseCharactor> _friends = new List<BaseCharactor>();
    /// <summary>
    /// 临近角色存储器
    /// </summary>
    /// <value>The _near characters.</value>
    public List<BaseCharactor> _nearCharactors = new List<BaseCharactor>();
    //****************获取Charactor方法部分*******************
    /// <summary>
    /// 角色碰撞进入角色物理轨道范围
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter2D(Collider2D other) {
        // Any collider in a character's body hierarchy counts, so a body with several colliders
        // raises several enters; the Contains check below keeps each character listed once.
        CharactorBody _c = other.GetComponentInParent<CharactorBody>();
        if (_c != null) {
            if (_c.charactor == null) {
                return;
            }

            // The owner's own body colliders are ignored.
            if (_c.charactor == this.charactor) {
                return;
            }
            //先判断是否已经存储
            if (!_nearCharactors.Contains(_c.charactor)) {
                _nearCharactors.Add(_c.charactor);
                // Camp is taken at entry time; a later camp change leaves the character in its old
                // list until KownNearCharacotrs runs.
                if (_c.charactor.camp != this.charactor.camp) {
                    _enimies.Add(_c.charactor);
                } else {
                    _friends.Add(_c.charactor);
                }
            }
        }
    }
    //************************删除暂时处理方式***********************
    /// <summary>
    /// 当附近的角色离开角色物理轨道范围时
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerExit2D(Collider2D other) {
        CharactorBody _c = other.GetComponentInParent<CharactorBody>();
        if ((_c != null) && (_c.charactor != null)) {
            if (_nearCharactors.Contains(_c.charactor)) {
                _nearCharactors.Remove(_c.charactor);
                if (_enimies.Contains(_c.charactor)) {
                    _enimies.Remove(_c.charactor);
                } else if (_friends.Contains(_c.charactor)) {
                    _friends.Remove(_c.charactor);
                }
            }
        }
    }
    //*************************获得临近目标类***********************
    public List<BaseCharactor> nearCharactors {
        get {
            return _nearCharactors;
        }
    }
    /// <summary>
    /// 重新初始化当前附近的角色
    /// </summary>
    public void KownNearCharacotrs() {
        _enimies.Clear();
        _friends.Clear();
        for (int i = 0; i < _nearCharactors.Count; i++) {
            // Null or inactive entries stay in the near list but are left out of both camp lists.
            if (_nearCharactors[i] != null && _nearCharactors[i].gameObject.activeSelf) {

                if (_nearCharactors[i].camp != charactor.camp) {
                    _enimies.Add(_nearCharactors[i]);
                } else {
                    _friends.Add(_nearCharactors[i]);
                }
            }
        }
    }
    /// <summary>
    /// 判断是否为当前角色敌人
    /// </summary>
    /// <returns><c>true</c>, if enimies was ined, <c>false</c> otherwise.</returns>
    /// <param name="target">Target.</param>
    public bool InEnimies(BaseCharactor target) {
        // Camp is rechecked here, so a listed enemy that has since joined the owner's camp returns
        // false.
        if ((target != null) && (target.camp != this.charactor.camp)) {

            if (_enimies.Contains(target)) {
                return true;
            }
            return false;
        }
        return false;
    }

    public bool InFriends(BaseCharactor target) {
        if ((target != null) && (target.camp == this.charactor.camp)) {
            if (_friends.Contains(target)) {
                return true;
            }
            return false;

        }
        return false;
    }

    public List<BaseCharactor> enimies {
        get {
            // Destroyed Unity objects compare equal to null, so this prunes characters destroyed
            // while still listed.
            _enimies.RemoveAll(x => x == null);
            return _enimies;
        }
    }

    public List<BaseCharactor> friends {
        get {
            _friends.RemoveAll(x => x == null);

            return _friends;
        }
    }

}
