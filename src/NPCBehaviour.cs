/*
 * Drives one character's behaviour on a Unity GameObject as a state machine. Update dispatches on
 * status to per-frame attack or movement, and public calls such as MoveTo, Attack, SkillOnce, Die
 * and Relive switch status and set Animator parameters. Movement either goes straight to a point
 * or follows a grid path. That path comes from PathAStar synchronously, or from a MonoAstar
 * component whose callback fills it later. Animation events from the body's NPCAnimationEvent
 * close attacks and skills, firing bullets for long-range attackers and invoking skill completion
 * callbacks. Init must run before anything else, because cha stays null until then and every
 * animator access goes through cha.bodyRoot.
 */
using UnityEngine;
using System.Collections.Generic;
using Syrivel.plugins;

public class NPCBehaviour : MonoBehaviour {

    /// <summary>
    /// Overwritten from cha.property.moveSpeed on every DoMove frame, so it only reflects the last
    /// speed used.
    /// </summary>
    [ReadOnly]
    public float speed = 2f;
    protected BaseCharactor cha;

    /// <summary>
    /// Selects what Update does each frame; most public entry points refuse to act while it is Dead
    /// or Skill.
    /// </summary>
    public NPCBehaviourStatus status;

    /// <summary>
    /// Raised by OnAttackAnimationFinish with this character, but only when OnFinishAttackAniProxy
    /// is not set, since the proxy replaces all default handling.
    /// </summary>
    public System.Action<BaseCharactor> OnFinishAttackEvent;

    public System.Action OnFinishAttackAniProxy;   //攻击动画结束后代理

    private FootPrintManager _footPrintManager;

    private MonoAstar monoAstar;
    /// <summary>
    /// True while a MonoAstar search is pending; DoMove then keeps the character in Run and
    /// withholds OnFinishMoveEvent and Idle on arrival.
    /// </summary>
    private bool _searchingPath;
    /// <summary>
    /// Destination node of the last path search; MoveWithEvent accepts a repeat request for the
    /// same node while running without searching again.
    /// </summary>
    private GridNode lastSearchNode;

    private Vector2 _targetPos;
    /// <summary>
    /// When true, DoMove turns the body toward each point it steers at.
    /// </summary>
    private bool _faceTargetPos;

    private System.Action<BaseCharactor> OnFinishMoveEvent;

    /// <summary>
    /// Time.time of the last attack animation started by Attack or DoAttack; both compare it
    /// against attackInterval for the cooldown.
    /// </summary>
    private float _lastAttackTime;

    private PathAStar aStar;
    private List<GridNode> path;
    /// <summary>
    /// When true, DoMove steers at path[0] instead of straight at _targetPos.
    /// </summary>
    private bool _moveByPath;
    /// <summary>
    /// Set once DoMove finds it cannot skip the first path node by a straight move; cleared
    /// whenever a node is consumed so the shortcut test runs again.
    /// </summary>
    private bool _hasCheckPath;

    public System.Action<BaseCharactor> OnDieEvent;

    /// <summary>
    /// Set when a move starts from Attack; DoMove then waits for an attack_1 or attack_2 clip to
    /// end before moving non-player-controlled characters.
    /// </summary>
    private bool _checkAttack;

    public bool towAttackAni;

    //just for test
    private Vector2 tempPoint;

    /// <summary>
    /// Destination and facing flag saved while MonoAstar searches; OnFinishSearchPath copies them
    /// into _targetPos and _faceTargetPos.
    /// </summary>
    private bool _sFacePos;
    private Vector2 _sTempPoint;

    /// <summary>
    /// Receives true when the skill animation finishes and false when the skill is cancelled.
    /// </summary>
    private System.Action<bool> _skillEvent;
    /// <summary>
    /// Like _skillEvent but also receives the animation event parameter, which is empty on
    /// cancellation.
    /// </summary>
    private System.Action<bool, string> _otherSkillEvent;

    /// <summary>
    /// Point to face during a skill window; Vector2.zero means none, and ForceFaceTarget then skips
    /// turning.
    /// </summary>
    private Vector2 _skillFaceTarget;
    private bool _hasEnterSkillFace;
    /// <summary>
    /// While true, FaceTarget and FaceTo ignore requests; ForceFaceTarget lifts it for one call.
    /// </summary>
    private bool _forceFace;

    /// <summary>
    /// Track how long the Animator has shown idle while status is Skill; CheckSkillBug forces the
    /// skill out once this exceeds _readyInSkillMaxTime seconds.
    /// </summary>
    private bool _inSkill;
    private float _inSkillTime;
    private float _readyInSkillMaxTime = 1f;

    private bool _forbidSkillPlay;

    /// <summary>
    /// Prevents subscribing the animation event handlers twice.
    /// </summary>
    private bool _listenning;


    /// <summary>
    /// Always true, so skill starts scale ani.speed by attackSpeedPercent rather than playing at 1.
    /// </summary>
    private bool ignoreSkillSpeed
    {
        get
        {
            return true;
        }
    }


    /// <summary>
    /// Resolved through cha on each access, so cha must have been set by Init.
    /// </summary>
    protected Animator ani
    {
        get
        {
            return cha.bodyRoot.ani;
        }
    }

    private NPCAnimationEvent aniEvent
    {
        get
        {
            return cha.bodyRoot.aniEvent;
        }
    }

    /// <summary>
    /// Setting true cancels any running skill: callbacks get false, then OnExitSkillFace clears
    /// them and returns to Idle unless dead. Setting false only stores the flag.
    /// </summary>
    public bool forbidSkillPlay
    {
        set
        {
            _forbidSkillPlay = value;
            if (_forbidSkillPlay)
            {
                if (_skillEvent != null)
                {
                    _skillEvent(false);
                }
                if (_otherSkillEvent != null)
                {
                    _otherSkillEvent(false, string.Empty);
                }
                OnExitSkillFace();
            }
        }
        get
        {
            return _forbidSkillPlay;
        }
    }

    /// <summary>
    /// Same cancellation as setting forbidSkillPlay to true, but it also re-allows skills and sets
    /// Idle unconditionally, even from Dead.
    /// </summary>
    public void ForceExitSkill()
    {
        if (_skillEvent != null)
        {
            _skillEvent(false);
        }
        if (_otherSkillEvent != null)
        {
            _otherSkillEvent(false, string.Empty);
        }
        OnExitSkillFace();
        _forbidSkillPlay = false;
        status = NPCBehaviourStatus.Idle;
    }

    /// <summary>
    /// Must be called before use; it creates the synchronous path finder and the reusable path
    /// list, then subscribes to animation events.
    /// </summary>
    public virtual void Init(BaseCharactor _cha)
    {
        cha = _cha;
        aStar = new PathAStar();
        path = new List<GridNode>();
        monoAstar = GetComponent<MonoAstar>();
        _footPrintManager = GetComponent<FootPrintManager>();
        ListenAniEvent();
    }

    /// <summary>
    /// Unsubscribes the skill handlers; acts only after ListenAniEvent has subscribed.
    /// </summary>
    public void StopListenAniEvent()
    {
        if (_listenning)
        {
            _listenning = false;
            aniEvent.SetOnAttackFinishEvent(OnAttackAnimationFinish);
            aniEvent.OnSkillFinishEvent -= OnFinishSkillAni;
            aniEvent.OnFinishOtherSkillEvent -= OnFinishOtherSkillAni;
            aniEvent.OnEnterSkillFaceEvent -= OnEnterSkillFace;
            aniEvent.OnExitSkillFaceEvent -= OnExitSkillFace;
        }
    }

    /// <summary>
    /// Called from Init; can be called again after StopListenAniEvent to resubscribe.
    /// </summary>
    public void ListenAniEvent()
    {
        if (!_listenning)
        {
            _listenning = true;
            aniEvent.SetOnAttackFinishEvent(OnAttackAnimationFinish);
            aniEvent.OnSkillFinishEvent += OnFinishSkillAni;
            aniEvent.OnFinishOtherSkillEvent += OnFinishOtherSkillAni;
            aniEvent.OnEnterSkillFaceEvent += OnEnterSkillFace;
            aniEvent.OnExitSkillFaceEvent += OnExitSkillFace;
        }
    }

    /// <summary>
    /// Skips everything, CheckSkillBug included, while cha is unset or not controllable, which
    /// DoGrow uses to freeze the character during resizing. Only Attack and Run have per-frame
    /// work.
    /// </summary>
    void Update()
    {
        if (cha == null || !cha.controllable)
        {
            return;
        }
        switch (status)
        {
            case NPCBehaviourStatus.Attack:
                DoAttack();
                break;
            case NPCBehaviourStatus.Run:
                DoMove();
                break;
            case NPCBehaviourStatus.Dead:
                break;
            case NPCBehaviourStatus.Idle:
                break;
            case NPCBehaviourStatus.Skill:
                break;
        }

        CheckSkillBug();
    }

    /// <summary>
    /// Recovers from a skill that returns to the idle clip without a finish event. The first idle
    /// frame records the time, and if idle persists beyond _readyInSkillMaxTime, ForceExitSkill
    /// runs. Example: idle is first seen at t=5.0 and is still showing at t=6.01; 5+1 &lt; 6.01, so
    /// the skill is exited. Any non-idle clip or non-Skill status resets the timer.
    /// </summary>
    private void CheckSkillBug()
    {
        if (status == NPCBehaviourStatus.Skill)
        {
            AnimatorClipInfo[] aniClips = ani.GetCurrentAnimatorClipInfo(0);
            if (aniClips.Length > 0)
            {
                string name = aniClips[0].clip.name;
                if (name == "idle")
                {
                    if (_inSkill)
                    {
                        if (_inSkillTime + _readyInSkillMaxTime < Time.time)
                        {
                            ForceExitSkill();
                        }
                    }
                    else
                    {
                        _inSkill = true;
                        _inSkillTime = Time.time;
                    }
                }
                else
                {
                    _inSkill = false;
                }
            }
        }
        else
        {
            _inSkill = false;
        }
    }

    /// <summary>
    /// Each frame moves one step of moveSpeed*deltaTime toward path[0] when following a path,
    /// otherwise straight toward _targetPos.
    /// </summary>
    private void DoMove()
    {
        // Lets an attack clip that is already playing finish; returning keeps status at Run, so
        // the check repeats next frame.
        if (_checkAttack && !cha.playerControl)
        {
            AnimatorClipInfo[] aniClips = ani.GetCurrentAnimatorClipInfo(0);
            if (aniClips.Length > 0)
            {
                string name = aniClips[0].clip.name;
                if (name == "attack_1" || name == "attack_2")
                {
                    return;
                }
            }
            _checkAttack = false;
        }
        Vector2 targetPos = _targetPos;
        speed = cha.property.moveSpeed;
        float distance = Time.deltaTime * speed;
        if (_moveByPath)
        {
            // Shortcut: if the second node is reachable in a straight line, the first is dropped.
            // This repeats each frame until a blocked straight move sets _hasCheckPath. Example:
            // path [A,B,C] with B reachable becomes [B,C], and the next frame tests C.
            if (path != null && path.Count > 1 && !_hasCheckPath)
            {
                Vector3 firstTargetPos = MapGridFactory.instance.GetNodeCenter(path[1].x, path[1].y);
                if (!CanDirectMove(firstTargetPos))
                {
                    _hasCheckPath = true;
                }
                else
                {
                    _hasCheckPath = false;
                    path.RemoveAt(0);
                }

            }
            if (path != null && path.Count > 0)
            {
                targetPos = MapGridFactory.instance.GetNodeCenter(path[0].x, path[0].y);
            }
        }
        else
        {
            // Direct moves keep no path, which also empties the gizmo drawing.
            path.Clear();
        }
        tempPoint = targetPos;
        Vector2 dir = targetPos - (Vector2)transform.position;
        // Compares squared lengths to avoid a square root. Arrival happens when the remaining
        // distance is within one frame's step, e.g. speed 2 at deltaTime 0.02 gives 0.04.
        if (dir.sqrMagnitude > Mathf.Pow(distance, 2))
        {
            // The run animation rate scales with moveAniSpeedMul and moveSpeedPercent and slows
            // for larger bodies: mul 1, percent 150 and scale 1.5 give 1*150/100/1.5 = 1.0.
            ani.speed = cha.property.moveAniSpeedMul * cha.property.moveSpeedPercent / 100f / cha.bodySizeScale;
            if (_faceTargetPos)
            {
                FaceTarget(targetPos);
            }
            dir = GlobalUtil.GetRealVDirection(dir);
            transform.Translate(dir * distance);
            DoFootPrint(dir);
            RunAni(true);
        }
        else
        {
            // The final point, or a direct target, is reached. While an async search is pending,
            // the character stays in Run so that the path arriving later can resume movement.
            if (!_moveByPath || path.Count == 0)
            {
                RunAni(false);
                if (!_searchingPath)
                {
                    if (OnFinishMoveEvent != null)
                    {
                        OnFinishMoveEvent(cha);
                    }
                    Idle();
                }
            }
            else
            {
                // An intermediate node is reached: it is consumed and the shortcut test is
                // re-enabled for the new head.
                _hasCheckPath = false;
                path.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Runs only while the game has begun or a replay is playing; it faces a valid target and
    /// starts AttackAni at most once per attackInterval.
    /// </summary>
    private void DoAttack()
    {
        if ((GameManager.instance.isBegin || GameVedioManager.instance.mode == GameVedioMode.rePlay))
        {
            if (CharactorUtil.IsValid(cha.currentTarget))
            {
                FaceTarget(cha.currentTarget.transform.position);
            }
            string aniName = string.Empty;
            // An empty clip array throws here; the exception is swallowed and aniName stays empty,
            // which takes the non-idle branch.
            try
            {
                aniName = ani.GetCurrentAnimatorClipInfo(0)[0].clip.name;
            }
            catch{
            }
            float aniSpeedPercent = cha.property.attackSpeedPercent / 100f;
            // Between swings, speeds above 100% are capped to normal so idle is not sped up; below
            // 100% the previous speed stays. Example: with attackSpeedPercent 150, attack clips
            // play at 1.5 and idle at 1.
            if (aniName == "idle")
            {
                if(aniSpeedPercent > 1f){
                    ani.speed = 1f;
                }
            }
            else
            {
                ani.speed = aniSpeedPercent;
            }
            // Strict comparison: with interval 1 and the last attack at 3.0, the next attack fires
            // on the first frame after 4.0.
            if (_lastAttackTime + cha.property.attackInterval < Time.time)
            {
                _lastAttackTime = Time.time;
                AttackAni();
            }
        }
    }

    /// <summary>
    /// Lets callers reset or delay the cooldown that DoAttack and Attack read.
    /// </summary>
    public float lastAttackTime
    {
        set
        {
            _lastAttackTime = value;
        }
        get
        {
            return _lastAttackTime;
        }
    }

    /// <summary>
    /// Requests below 0.1 are clamped to 0.1; ignored once dead.
    /// </summary>
    public void Grow(float newSize)
    {
        if (status != NPCBehaviourStatus.Dead)
        {
            if (newSize < 0.1f)
            {
                newSize = 0.1f;
            }
            StartCoroutine(DoGrow(newSize));
        }
    }

    /// <summary>
    /// Changes localScale linearly over about one second, because addSize is the whole difference
    /// per second: growing from 1 to 2 adds roughly 1*deltaTime per frame. Unless the character is
    /// invincible or skills are forbidden, it is set Idle and uncontrollable, which halts Update.
    /// Controllability is restored at the end in every case. The final assignment snaps the last
    /// step's overshoot to exactly newSize; equal sizes skip both loops.
    /// </summary>
    private System.Collections.IEnumerator DoGrow(float newSize)
    {
        if (!cha.invincible && !forbidSkillPlay)
        {
            Idle();
            cha.controllable = false;
        }
        float oldSize = cha.bodySizeScale;
        float addSize = (newSize - oldSize) / 1f;
        float tempSize = oldSize;
        if (oldSize < newSize)
        {
            
            while (tempSize < newSize)
            {
                tempSize += addSize * Time.deltaTime;
                cha.transform.localScale = Vector3.one * tempSize;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (tempSize > newSize)
            {
                tempSize += addSize * Time.deltaTime;
                cha.transform.localScale = Vector3.one * tempSize;
                yield return new WaitForEndOfFrame();
            }
        }
        cha.transform.localScale = Vector3.one * newSize;
        cha.controllable = true;
    }

    /// <summary>
    /// Triggers one attack animation without entering Attack status, so DoAttack won't repeat it
    /// and the cooldown time is not updated.
    /// </summary>
    public void AttackOnce()
    {
        if (status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Skill)
        {
            status = NPCBehaviourStatus.Idle;
            RunAni(false);
            AttackAni();
        }
    }

    /// <summary>
    /// Needs to be set before the skill's enter-face animation event, which reads it.
    /// </summary>
    public void SetSkillFaceTarget(Vector2 target)
    {
        _skillFaceTarget = target;
    }

    public bool SkillOnce()
    {
        return SkillOnce(null);
    }

    /// <summary>
    /// Returns false without touching state when skills are forbidden, the character is dead, or a
    /// skill is already running.
    /// </summary>
    public bool SkillOnce(System.Action<bool> OnFinish)
    {
        if (!forbidSkillPlay && status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Skill)
        {
            _skillEvent = OnFinish;
            status = NPCBehaviourStatus.Skill;
            RunAni(false);
            SkillAni();
            if (ignoreSkillSpeed)
            {
                ani.speed = cha.property.attackSpeedPercent / 100f;
            }
            else
            {
                ani.speed = 1f;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the face window: while _hasEnterSkillFace is set, a finishing skill animation neither
    /// idles nor clears callbacks, leaving that to OnExitSkillFace.
    /// </summary>
    private void OnEnterSkillFace()
    {
        ForceFaceTarget(_skillFaceTarget);
        _hasEnterSkillFace = true;
    }

    /// <summary>
    /// Closes the skill: it drops callbacks without calling them, clears the face target, and
    /// returns to Idle unless dead, because the window flag is cleared first.
    /// </summary>
    private void OnExitSkillFace()
    {
        _hasEnterSkillFace = false;
        _skillEvent = null;
        _otherSkillEvent = null;
        _forceFace = false;
        _skillFaceTarget = Vector2.zero;
        IdleAfterSkill();
    }

    private void OnFinishSkillAni()
    {
        DoFinishSkillAni(null);
    }

    private void OnFinishOtherSkillAni(string param)
    {
        DoFinishSkillAni(param);
    }

    /// <summary>
    /// Without a face window, status returns to Idle before the callbacks get true, and they are
    /// then cleared. With a window open, they stay registered until OnExitSkillFace.
    /// </summary>
    private void DoFinishSkillAni(string param)
    {
        if (!_hasEnterSkillFace)
        {
            IdleAfterSkill();
        }
        if (_otherSkillEvent != null)
        {
            _otherSkillEvent(true, param);
            if (!_hasEnterSkillFace)
            {
                _otherSkillEvent = null;
            }
        }
        if (_skillEvent != null)
        {
            _skillEvent(true);
            if (!_hasEnterSkillFace)
            {
                _skillEvent = null;
            }
        }
    }

    /// <summary>
    /// Plays the animator trigger named by param; completion is reported through the bool callback
    /// only, without the parameter.
    /// </summary>
    public bool PlayOtherSkill(string param, System.Action<bool> OnFinishSkill = null)
    {
        if (!forbidSkillPlay && status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Skill)
        {
            _skillEvent = OnFinishSkill;
            status = NPCBehaviourStatus.Skill;
            RunAni(false);
            PlaySkillAni(param);
            if (ignoreSkillSpeed)
            {
                ani.speed = cha.property.attackSpeedPercent / 100f;
            }
            else
            {
                ani.speed = 1f;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like PlayOtherSkill, but the callback also gets the string from the finish animation event,
    /// or empty when cancelled.
    /// </summary>
    public bool PlayOtherSkillWithParam(string param, System.Action<bool, string> OnFinishOtherSkill = null)
    {
        if (!forbidSkillPlay && status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Skill)
        {
            _otherSkillEvent = OnFinishOtherSkill;
            status = NPCBehaviourStatus.Skill;
            RunAni(false);
            PlaySkillAni(param);
            if (ignoreSkillSpeed)
            {
                ani.speed = cha.property.attackSpeedPercent / 100f;
            }
            else
            {
                ani.speed = 1f;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Enters continuous Attack; repeated calls while attacking are ignored. The first swing is
    /// immediate if the cooldown has elapsed, and DoAttack handles the rest.
    /// </summary>
    public void Attack()
    {
        if (status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Attack && status != NPCBehaviourStatus.Skill)
        {
            status = NPCBehaviourStatus.Attack;
            RunAni(false);

            if (_lastAttackTime + cha.property.attackInterval < Time.time)
            {
                AttackAni();
                _lastAttackTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Always faces the destination while moving.
    /// </summary>
    public bool MoveTo(Vector2 pos, bool byPath)
    {
        if ((status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Skill))
        {
            return MoveWithEvent(pos, byPath, true);
        }
        return false;
    }

    public bool MoveAndFace(Vector2 pos, bool byPath, bool facePos)
    {
        if ((status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Skill))
        {
            return MoveWithEvent(pos, byPath, facePos);
        }
        return false;
    }

    public bool MoveWithEvent(Vector2 pos, bool byPath, bool facePos, System.Action<BaseCharactor> OnFinish = null)
    {
        return MoveWithEvent(pos, byPath, facePos, false, OnFinish);
    }

    /// <summary>
    /// Returns true when a move is accepted or an async search starts. Returns false when dead, in
    /// a skill without ignoreSkill, when the target is neither directly reachable nor walkable,
    /// when the start cell stays unwalkable, or when the synchronous search fails.
    /// </summary>
    public bool MoveWithEvent(Vector2 pos, bool byPath, bool facePos, bool ignoreSkill, System.Action<BaseCharactor> OnFinish = null)
    {
        bool result = false;
        // With ignoreSkill, the current skill is cancelled with false callbacks before moving.
        if (status == NPCBehaviourStatus.Skill)
        {
            if (ignoreSkill)
            {
                if (_skillEvent != null)
                {
                    _skillEvent(false);
                }
                if (_otherSkillEvent != null)
                {
                    _otherSkillEvent(false, string.Empty);
                }
                OnExitSkillFace();
            }
            else
            {
                return false;
            }
        }
        // Coming from Attack, DoMove waits out the attack clip; retargeting while already running
        // keeps that wait.
        if (status == NPCBehaviourStatus.Attack)
        {
            _checkAttack = true;
        }
        else
        {
            if (status != NPCBehaviourStatus.Run)
            {
                _checkAttack = false;
            }
        }
        if (status != NPCBehaviourStatus.Dead)
        {
            GridNode node = MapGridFactory.instance.GetNode(pos);
            // While running, a repeat request for the last searched node is accepted without
            // another search; starting from any other status drops the old path.
            if (status != NPCBehaviourStatus.Run)
            {
                path.Clear();
            }
            else
            {
                if (node == lastSearchNode)
                {
                    return true;
                }
            }
            _searchingPath = false;
            // A clear straight line is tried first so no search is needed.
            if (byPath && MapGridFactory.instance != null)
            {
                if (CanDirectMove(pos))
                {
                    _targetPos = pos;
                    status = NPCBehaviourStatus.Run;
                    _faceTargetPos = facePos;
                    OnFinishMoveEvent = OnFinish;
                    _moveByPath = false;
                    result = true;
                }
                else if (node.walkable)
                {
                    lastSearchNode = node;
                    // If standing on an unwalkable cell, the search starts from a free walkable
                    // neighbour toward the destination.
                    GridNode currentNode = MapGridFactory.instance.GetNode(transform.position);
                    if (!currentNode.walkable)
                    {
                        GridNode realCurrentNode = GetMeOutOfHere(currentNode, node);
                        if (realCurrentNode != null)
                        {
                            currentNode = realCurrentNode;
                        }
                    }
                    if (currentNode.walkable)
                    {
                        MapGridFactory.instance.grid.SetStartNode(currentNode.x, currentNode.y);
                        MapGridFactory.instance.grid.SetEndNode(node.x, node.y);
                        if (monoAstar == null)
                        {

                            if (aStar.FindPath(MapGridFactory.instance.grid))
                            {
                                _hasCheckPath = false;
                                path = aStar.path;
                                // The start cell is removed so DoMove does not walk back to its
                                // centre first.
                                if (path.Count > 0 && path[0] == currentNode)
                                {
                                    path.RemoveAt(0);
                                }
                                _targetPos = pos;
                                status = NPCBehaviourStatus.Run;
                                _faceTargetPos = facePos;
                                OnFinishMoveEvent = OnFinish;
                                _moveByPath = true;
                                result = true;
                            }
                        }
                        else
                        {
                            // Asynchronous: status becomes Run now, but the destination waits in
                            // _sTempPoint until OnFinishSearchPath applies it.
                            monoAstar.FindPath(MapGridFactory.instance.grid, OnFinishSearchPath);
                            _sTempPoint = pos;
                            _sFacePos = facePos;
                            status = NPCBehaviourStatus.Run;
                            OnFinishMoveEvent = OnFinish;
                            result = true;
                            _searchingPath = true;
                        }
                    }
                    else
                    {
                        Debug.Log("卡住了。。。");
                    }
                }
            }
            else
            {
                _targetPos = pos;
                status = NPCBehaviourStatus.Run;
                _faceTargetPos = facePos;
                OnFinishMoveEvent = OnFinish;
                _moveByPath = false;
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Copies the found path, then drops every node up to and including the cell the character now
    /// occupies, since it may have moved during the search. Example: path [A,B,C,D] while standing
    /// in B gives index 1, which removes A and B and leaves [C,D]. If the current cell is not on
    /// the path, IndexOf gives -1 and nothing is removed. Either way DoMove resumes in path mode.
    /// </summary>
    private void OnFinishSearchPath(bool result)
    {
        if (result)
        {
            path.Clear();
            for (int i = 0; i < monoAstar.path.Count; i++)
            {
                path.Add(monoAstar.path[i]);
            }
            GridNode currentnode = MapGridFactory.instance.GetNode(transform.position);
            int currentNodeIndex = path.IndexOf(currentnode);
            for (int i = 0; i <= currentNodeIndex; i++)
            {
                path.RemoveAt(0);
            }
            _targetPos = _sTempPoint;
            _faceTargetPos = _sFacePos;
        }
        else
        {
            if (HeroController.instance != null && HeroController.instance.currentHero == cha)
            {
                EFXManager.instance.GoToOff();
            }
        }
        _hasCheckPath = false;
        _moveByPath = true;
        _searchingPath = false;
    }

    /// <summary>
    /// Matches Die for animation, health bar and sound, but skips cha.TriggerDieEvent, OnDieEvent
    /// and fading or removal, so Relive can restore the character.
    /// </summary>
    public void FeignDie()
    {
        if (status != NPCBehaviourStatus.Dead)
        {
            cha.buffManager.ClearAll();
            status = NPCBehaviourStatus.Dead;
            RunAni(false);
            DieAni(true);
            cha.healthBar.Hide();
            cha.soundManager.PlayDie();
            cha.buffManager.ClearAll();
            ani.speed = 1f;
        }
    }

    /// <summary>
    /// Dead status blocks repeated calls. With fadeOutAfterDie, a MiniFadeOutOrIn on the body root
    /// fades after a 1 s delay over 2 s; otherwise destroyAfterDie schedules cha's RemoveSelf after
    /// 2 s. hideAfterDie deactivates only when the object is not destroyed.
    /// </summary>
    public virtual void Die()
    {
        if (status != NPCBehaviourStatus.Dead)
        {
            cha.TriggerDieEvent();
            cha.buffManager.ClearAll();
            status = NPCBehaviourStatus.Dead;
            RunAni(false);
            DieAni(true);
            cha.healthBar.Hide();
            cha.soundManager.PlayDie();
            if (OnDieEvent != null)
            {
                OnDieEvent(cha);
            }
            ani.speed = 1f;
            if (cha.fadeOutAfterDie)
            {
                MiniFadeOutOrIn mfoi = cha.bodyRoot.gameObject.AddComponent<MiniFadeOutOrIn>();
                mfoi.SetDestroyGameObject(cha.gameObject);
                mfoi.delayTime = 1f;
                mfoi.fadeTime = 2f;
                mfoi.destoryAfterComplete = cha.destroyAfterDie;
                mfoi.autoPlay = true;
            }
            else
            {
                if (cha.destroyAfterDie)
                {
                    cha.Invoke("RemoveSelf", 2f);
                }
            }
            if (!cha.destroyAfterDie && cha.hideAfterDie)
            {
                Invoke("Hide", 2f);
            }
        }
    }

    /// <summary>
    /// Invoked by name from Die after two seconds.
    /// </summary>
    private void Hide()
    {
        cha.gameObject.SetActive(false);
    }

    /// <summary>
    /// Works only from Dead; it clears dead and attack animator state and shows the health bar
    /// again. Buffs cleared at death stay cleared.
    /// </summary>
    public void Relive()
    {
        if (status == NPCBehaviourStatus.Dead)
        {
            status = NPCBehaviourStatus.Idle;
            ani.speed = 1f;
            RunAni(false);
            DieAni(false);
            ResetAttackAni();
            cha.healthBar.Show();
        }
    }

    /// <summary>
    /// Does nothing from Dead, Idle or Skill, so it cannot end a skill; IdleAfterSkill and
    /// ForceExitSkill do that.
    /// </summary>
    public void Idle()
    {
        if (status != NPCBehaviourStatus.Dead && status != NPCBehaviourStatus.Idle && status != NPCBehaviourStatus.Skill)
        {
            status = NPCBehaviourStatus.Idle;
            RunAni(false);
            DieAni(false);
            ResetAttackAni();
            ani.speed = 1f;
        }
    }

    private void IdleAfterSkill()
    {
        if (!_hasEnterSkillFace && status != NPCBehaviourStatus.Dead)
        {
            status = NPCBehaviourStatus.Idle;
            RunAni(false);
            DieAni(false);
            ResetAttackAni();
            ani.speed = 1f;
        }
    }
	
	/// <summary>
	/// Subtracts point through AddHp and returns its result; dead or invincible characters take no
	/// damage and get currentHealth back.
	/// </summary>
	public float GetHurt(float point){
        if (status != NPCBehaviourStatus.Dead && !cha.invincible)
        {
            float result = cha.property.AddHp(-point);
            cha.soundManager.PlayGetHurt();
            return result;
        }
        else
        {
            return cha.property.currentHealth;
        }
	}
	
	/// <summary>
	/// Dead characters are not healed and get 0.
	/// </summary>
	public float Cure(float point){
		if(status != NPCBehaviourStatus.Dead){
			float result = cha.property.AddHp(point);
			return result;
		}else{
			return 0f;
		}
	}

    /// <summary>
    /// Facing is mirrored on bodyRoot's x scale. It flips only when the target lies strictly on the
    /// other side, so an equal x leaves facing unchanged, and faceDirection and the scale sign
    /// change together.
    /// </summary>
    public void FaceTarget(Vector2 target)
    {
        if (!_forceFace)
        {
            if (target.x > transform.position.x && cha.faceDirection == DirectionType.Left || target.x < transform.position.x && cha.faceDirection == DirectionType.Right)
            {
                if (cha.faceDirection == DirectionType.Left)
                {
                    cha.faceDirection = DirectionType.Right;
                }
                else
                {
                    cha.faceDirection = DirectionType.Left;
                }
                Vector3 localScale = cha.bodyRoot.transform.localScale;
                localScale.x *= -1;
                cha.bodyRoot.transform.localScale = localScale;
            }
        }
    }

    /// <summary>
    /// Same flip as FaceTarget, driven by a direction instead of a position.
    /// </summary>
    public void FaceTo(DirectionType direction)
    {
        if (!_forceFace)
        {
            if (direction == DirectionType.Left && cha.faceDirection == DirectionType.Right || direction == DirectionType.Right && cha.faceDirection == DirectionType.Left)
            {
                if (cha.faceDirection == DirectionType.Left)
                {
                    cha.faceDirection = DirectionType.Right;
                }
                else
                {
                    cha.faceDirection = DirectionType.Left;
                }
                Vector3 localScale = cha.bodyRoot.transform.localScale;
                localScale.x *= -1;
                cha.bodyRoot.transform.localScale = localScale;
            }
        }
    }

    /// <summary>
    /// Temporarily lifts _forceFace so FaceTarget runs, then restores it. The check is on the
    /// stored _skillFaceTarget, not the argument, so a zero skill face target means no turn.
    /// </summary>
    public void ForceFaceTarget(Vector2 target)
    {
        bool lastforce = _forceFace;
        _forceFace = false;
        if (_skillFaceTarget != Vector2.zero)
        {
            FaceTarget(target);
        }
        _forceFace = lastforce;
    }

    /// <summary>
    /// Plays the run animation at normal speed without moving; Update does nothing in ShowRun
    /// status.
    /// </summary>
    public void ShowRun()
    {
        RunAni(true);
        ani.speed = 1f;
        status = NPCBehaviourStatus.ShowRun;
    }

    public void SetOnFinishAttackAnimationProx(System.Action OnFinishAttackAniProxyEvent)
    {
        OnFinishAttackAniProxy = OnFinishAttackAniProxyEvent;
    }

    /// <summary>
    /// A proxy replaces all default handling. Otherwise OnFinishAttackEvent runs, and long-range
    /// attackers fire a bullet only if the target is still valid and inside attackRadius; the
    /// comparison is squared, so radius 3 means squared distance below 9. Power is truncated to
    /// int.
    /// </summary>
    private void OnAttackAnimationFinish()
    {
        if (OnFinishAttackAniProxy != null)
        {
            OnFinishAttackAniProxy();
            return;
        }
        if (OnFinishAttackEvent != null)
        {
            OnFinishAttackEvent(cha);
        }
        if ((cha.attackType == AttackType.LongRange) && CharactorUtil.IsValid(cha.currentTarget) && Vector2.SqrMagnitude(cha.currentTarget.transform.position - transform.position) < cha.property.attackRadius * cha.property.attackRadius)
        {
            BaseBullet bullet = cha.GetBullet();
            if (bullet != null)
            {
                bullet.transform.position = cha.bodyRoot.shootPoint.position;
                bullet.transform.rotation = cha.bodyRoot.shootPoint.rotation;
                bullet.owner = cha;
                bullet.target = cha.currentTarget;
                bullet.power = (int)cha.property.attackPower;
                bullet.Fire();
            }
        }

    }

    /// <summary>
    /// Tries distances 1 through 7 through GlobalUtil.GetNearWalkableNode, with fromX and fromY set
    /// to +1 or -1 toward the target's side. It returns the first walkable node holding no
    /// characters, or null.
    /// </summary>
    public GridNode GetMeOutOfHere(GridNode currentNode, GridNode targetNode)
    {
        int fromX = 1;
        int fromY = 1;
        if (currentNode.x > targetNode.x)
        {
            fromX = -1;
        }
        if (currentNode.y > targetNode.y)
        {
            fromY = -1;
        }
        for (int i = 1; i < 8; i++)
        {
            GridNode tempNode = GlobalUtil.GetNearWalkableNode(currentNode.x, currentNode.y, i, fromX, fromY);
            if (tempNode != null && tempNode.walkable && tempNode.chaCount == 0)
            {
                return tempNode;
            }
        }
        return null;
    }

    public void RunAni(bool run)
    {
        ani.SetBool("isRunning", run);
    }

    /// <summary>
    /// Animators without a skill parameter finish the skill after 0.1 s through OnFinishSkillAni,
    /// so status does not stay at Skill.
    /// </summary>
    private void SkillAni()
    {
        if (ani.HasParameter("skill"))
        {
            ani.SetTrigger("skill");
        }
        else
        {
            Invoke("OnFinishSkillAni", 0.1f);
        }
    }

    /// <summary>
    /// A missing trigger finishes the same way, reporting a null parameter.
    /// </summary>
    private void PlaySkillAni(string param)
    {
        if (ani.HasParameter(param))
        {
            ani.SetTrigger(param);
        }
        else
        {
            Debug.Log("角色animator中无技能参数:" + param);
            Invoke("OnFinishSkillAni", 0.1f);
        }
    }

    public virtual void DieAni(bool die)
    {
        ani.SetBool("dead", die);
    }

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so 0 or 1 is picked with equal odds.
    /// </summary>
    protected virtual void AttackAni()
    {
        if (towAttackAni)
        {
            int rand = Random.Range(0, 2);
            if (rand == 0)
            {
                ani.SetTrigger("attack_1");
            }
            else
            {
                ani.SetTrigger("attack_2");
            }
        }
        else
        {
            ani.SetTrigger("attack_1");
        }
    }

    /// <summary>
    /// Clears pending triggers so a queued attack does not play after going idle or reviving.
    /// </summary>
    private void ResetAttackAni()
    {
        ani.ResetTrigger("attack_1");
        if (towAttackAni)
        {
            ani.ResetTrigger("attack_2");
        }
    }

    public Vector2 targetPos
    {
        get
        {
            return _targetPos;
        }
    }

    private bool CanDirectMove(Vector2 toPoint)
    {
        return GlobalUtil.CanDirectMove(this.transform.position, toPoint);
    }

    private void DoFootPrint(Vector2 direction)
    {
        if (_footPrintManager != null)
        {
            _footPrintManager.DoFootPrint(direction);
        }
    }

    /// <summary>
    /// Editor view: path cells in yellow and the last steering point in cyan.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        if (path != null)
        {
            for (int i = 0; i < path.Count; i++)
            {
                DrawGrid(path[i]);
            }
        }
        //just show a temp point
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(tempPoint, 0.075f);
    }

    /// <summary>
    /// Corners lie half a cell around the node centre, flattened to z=0.
    /// </summary>
    private void DrawGrid(GridNode node)
    {
        int x = node.x;
        int y = node.y;
        Vector3 point11 = MapGridFactory.instance.GetNodeCenter(x - 0.5f, y - 0.5f);
        Vector3 point12 = MapGridFactory.instance.GetNodeCenter(x + 0.5f, y - 0.5f);
        Vector3 point21 = MapGridFactory.instance.GetNodeCenter(x - 0.5f, y + 0.5f);
        Vector3 point22 = MapGridFactory.instance.GetNodeCenter(x + 0.5f, y + 0.5f);
        point11.z = 0;
        point12.z = 0;
        point21.z = 0;
        point22.z = 0;
        Gizmos.DrawLine(point11, point12);
        Gizmos.DrawLine(point11, point21);
        Gizmos.DrawLine(point12, point22);
        Gizmos.DrawLine(point21, point22);
    }
}
