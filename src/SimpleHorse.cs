using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Syrivel.plugins;
using Syrivel;
using System;

/// <summary>
/// A simple mount that walks to a point. It moves in a straight line when GlobalUtil allows a
/// direct move, and otherwise follows an A* path over the MapGridFactory grid, dropping waypoints
/// it can skip. Update drives movement only while status is Run, leaving footprints and flipping
/// the body to face the target. Reaching the goal fires OnFinishMoveEvent once and goes idle. RunTo
/// first grows the horse back to a scale of 1 if needed, and the RunToAndDie variants destroy it on
/// arrival.
/// </summary>
public class SimpleHorse : MonoBehaviour,IHorse {

    public float speed = 2f;

    public NPCBehaviourStatus status;

    public Animator ani;

    public DirectionType direction;

    public string aniRunParam = "isRunning";

    public Transform bodyRoot;

    private PathAStar aStar;

    private List<GridNode> path;

    /// <summary>
    /// True while following path and false while heading straight to _targetPos.
    /// </summary>
    private bool _moveByPath;

    /// <summary>
    /// The grid node targeted by the last A* search, used to skip repeated searches for the same
    /// node while running.
    /// </summary>
    private GridNode lastSearchNode;

    /// <summary>
    /// Once a shortcut test fails, further tests wait until the next waypoint is reached.
    /// </summary>
    private bool _hasCheckPath;

    /// <summary>
    /// Set only to false here; arrival handling runs only while it is false.
    /// </summary>
    private bool _searchingPath;

    private Vector2 _targetPos;
    
    /// <summary>
    /// Called once on arrival and then cleared.
    /// </summary>
    public System.Action OnFinishMoveEvent;

    private FootPrintManager _footPrintManager;

	void Awake () {
        aStar = new PathAStar();
        path = new List<GridNode>();
        _footPrintManager = GetComponent<FootPrintManager>();
	}
	
	
	void Update () {
        switch (status)
        {
            case NPCBehaviourStatus.Run:
                DoMove();
                break;
            default:
               
                break;                
        }
    }

    void DoMove()
    {
        // Without a path, the goal itself is the target.
        Vector2 target = _targetPos;
        var moveValue = Time.deltaTime * speed;
        if (_moveByPath)
        {
            if (path != null && path.Count > 1 && !_hasCheckPath)
            {
                // Shortcut test: if path[1] is reachable in a straight line, path[0] is dropped
                // and the horse heads straight for the next node.
                Vector3 nextPointPos = MapGridFactory.instance.GetNodeCenter(path[1].x, path[1].y);
                if (!CanDirectMove(nextPointPos))
                {
                    _hasCheckPath = true;
                }
                else { 
                    _hasCheckPath = false;
                    path.RemoveAt(0);
                }
            }
            if (path != null && path.Count > 0)
            {
                target = MapGridFactory.instance.GetNodeCenter(path[0].x, path[0].y);
            }
        }
        else {
            path.Clear();
        }
        Vector2 dis = target - (Vector2)transform.position;
        // Compares squared lengths, avoiding a square root: with speed 2 and deltaTime 0.02 the
        // step is 0.04, so arrival means being within 0.04 of the target.
        if (dis.sqrMagnitude > Mathf.Pow(moveValue,2))
        {
            FaceTarget(target);
            dis = GlobalUtil.GetRealVDirection(dis);
            transform.Translate(dis * (moveValue));
            if(_footPrintManager != null){
                // Footprints follow the adjusted move direction.
                _footPrintManager.DoFootPrint(dis);
            }
            RunAni(true);
        }
        else if (!_moveByPath || path.Count == 0)
        {
            if (!_searchingPath)
            {
                if (OnFinishMoveEvent != null)
                {
                    OnFinishMoveEvent();
                    OnFinishMoveEvent = null;
                }
                Idle();
            }
        }
        else
        {
            // Reached an intermediate waypoint: pop it and allow the shortcut test again.
            _hasCheckPath = false;
            path.RemoveAt(0);
        }
    }

    

    public void FaceTarget(Vector2 target)
    {
        // Flips only when the target lies on the side the horse is not facing; an equal x leaves
        // it unchanged.
        if (target.x > transform.position.x && direction == DirectionType.Left || target.x < transform.position.x && direction == DirectionType.Right)
        {
            if (direction == DirectionType.Left)
            {
                direction = DirectionType.Right;
            }
            else { direction = DirectionType.Left; }
            // Facing is done by negating the body's x scale, so the sign of bodyRoot's x scale
            // must stay in step with direction.
            Vector3 scale = bodyRoot.transform.localScale; scale.x *= -1;
            bodyRoot.transform.localScale = scale;
        }
    }

    public void FaceTo(DirectionType toDirection)
    {
        if ((toDirection == DirectionType.Left && direction == DirectionType.Right) || (toDirection == DirectionType.Right && direction == DirectionType.Left))
        {
            if (direction == DirectionType.Left)
            {
                direction = DirectionType.Right;
            }
            else { direction = DirectionType.Left; }
            Vector3 scale = bodyRoot.transform.localScale; scale.x *= -1;
            bodyRoot.transform.localScale = scale;
        }
    }

    bool CanDirectMove(Vector2 toPoint)
    {
        return GlobalUtil.CanDirectMove(transform.position, toPoint);
    }

    /// <summary>
    /// Changes uniform scale linearly to newSize over about one second (the difference divided by
    /// 1), e.g. from 0.5 to 1 at 0.5 per second. It then snaps to newSize, waits delay seconds and
    /// starts DoRunTo.
    /// </summary>
    IEnumerator DoGrow(float newSize, Vector2 pos,float delay)
    {
        var oldSize = transform.localScale.x;
        float addSize = (newSize - oldSize) / 1;
        float tempSize = oldSize;
        if (oldSize < newSize)
        {
            while (tempSize < newSize)
            {
                tempSize += addSize * Time.deltaTime;
                transform.localScale = Vector3.one * tempSize;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (tempSize > newSize)
            {
                tempSize += addSize * Time.deltaTime;
                transform.localScale = Vector3.one * tempSize;
                yield return new WaitForEndOfFrame();
            }
        }
        transform.localScale = Vector3.one * newSize;
        yield return new WaitForSeconds(delay);
        DoRunTo(pos);
    }

    public void RunTo(Vector2 pos)
    {
        // Any scale other than ±1 is first grown back to 1 before running.
        if(Mathf.Abs(transform.localScale.x)!=1)
        {
            StartCoroutine(DoGrow(1, pos,0));
        }
        else {
            DoRunTo(pos);
        }
    }

    void DoRunTo(Vector2 pos) {
        _searchingPath = false;
        GridNode node = MapGridFactory.instance != null ? MapGridFactory.instance.GetNode(pos) : null;
        // A new run discards the old path, while a repeat request for the same node during a run
        // is ignored.
        if (status != NPCBehaviourStatus.Run) { path.Clear(); }
        else if (MapGridFactory.instance != null && node == lastSearchNode) { return; }
        if (MapGridFactory.instance != null)
        {
            // A clear straight line skips path search completely.
            if (CanDirectMove(pos))
            {
                _targetPos = pos;
                status = NPCBehaviourStatus.Run;
                _moveByPath = false;
            }
            else if (node.walkable)
            {
                lastSearchNode = node;
                GridNode me = MapGridFactory.instance.GetNode(transform.position);

                // If the horse stands on an unwalkable node, it searches for a nearby free
                // walkable node to start the path from.
                if (!me.walkable)
                {
                    GridNode newStart = GetMeOutOfHere(me, node);
                    if (newStart != null)
                    {
                        me = newStart;
                    }
                }
                if (me.walkable)
                {
                    MapGridFactory.instance.grid.SetStartNode(me.x, me.y);
                    MapGridFactory.instance.grid.SetEndNode(node.x, node.y);
                    if (aStar.FindPath(MapGridFactory.instance.grid))
                    {
                        _hasCheckPath = false;
                        path = aStar.path;
                        // Drops the start node so the first waypoint is a step away from the
                        // horse.
                        if (path.Count > 0 && path[0] == me)
                        {
                            path.RemoveAt(0);
                        }
                        _targetPos = pos;
                        status = NPCBehaviourStatus.Run;
                        _moveByPath = true;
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
            // Without a map grid, every move is a straight line.
            _targetPos = pos;
            status = NPCBehaviourStatus.Run;
            _moveByPath = false;
        }        
    }

    public void RunToAndDie(Vector2 pos)
    {
        RunTo(pos);
        // Set after RunTo; movement happens in Update, so the handler is in place before arrival.
        OnFinishMoveEvent = Die;
    }

    /// <summary>
    /// Always goes through DoGrow, so delayTime is waited even when the scale is already 1.
    /// </summary>
    public void RunToAndDieWitdhDelay(Vector2 pos, float delayTime)
    {
        OnFinishMoveEvent = Die;
        StartCoroutine(DoGrow(1, pos,delayTime));
    }

    /// <summary>
    /// Searches outward at distances 1 to 7, leaning toward the target: at (5,5) with the target at
    /// (2,8), xoffer is -1 and yoffer is 1. It returns the first walkable node with no characters
    /// on it, or null.
    /// </summary>
    public GridNode GetMeOutOfHere(GridNode currentNode, GridNode targetNode)
    {
        int xoffer = 1;
        int yoffer = 1;
        if (currentNode.x > targetNode.x)
        {
            xoffer = -1;
        }
        if (currentNode.y > targetNode.y)
        {
            yoffer = -1;
        }
        for (int i = 1; i < 8; i++)
        {
            GridNode node= GlobalUtil.GetNearWalkableNode(currentNode.x, currentNode.y, i, xoffer,yoffer);
            if (node != null && node.walkable && node.chaCount == 0)
            {
                return node;
            }
        }
        return null;
    }

    public void Idle()
    {
        status = NPCBehaviourStatus.Idle;
        RunAni(false);
    }

    public void Die()
    {
        status = NPCBehaviourStatus.Dead;
        RunAni(false);
        // Destroys the whole GameObject after setting the Dead status and stopping the run
        // animation.
        GameObject.Destroy(gameObject);
    }

    public void RunAni(bool run)
    {
        ani.SetBool(aniRunParam, run);
    }
}
