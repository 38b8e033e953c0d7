/*
 * Drives per-character combat and idle behaviour on a map grid. Each ChaAI owns four
 * ChaBattlePosition slots around its character; an attacking melee character registers itself as a
 * slot's enemy and keeps that slot in bPosition, so slots are shared state read and written by two
 * characters' AIs. Each unpaused frame Update refreshes the character's grid node, then runs
 * UpdateStatus, FindTarget and Move for melee characters or GetOutHere, LongRangeFindTarget and
 * LongRangeMoveToTarget for long-range ones, followed by DoPatrol for wandering and idle speech. A
 * static counter stamps each registration so the earlier claimant of a pairing keeps priority.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Syrivel.plugins;

/// <summary>
/// One of four attack slots around the owner character, numbered by quadrant as in
/// ChaAI.InWhichQuadrant: 0 right-above, 1 left-above, 2 left-below, 3 right-below (see
/// GetReadyNode offsets).
/// </summary>
public class ChaBattlePosition
{
	public int num;
	public BaseCharactor owner;
	public BaseCharactor enemy;
	
	/// <summary>
	/// Row n lists slot n's vertical neighbour, horizontal mirror and diagonal opposite, in that
	/// order. Index 2 is the reciprocal slot: if A stands in B's slot 0 (right-above B), B stands
	/// in A's slot 2 (left-below A).
	/// </summary>
	public static List<int[]> positionRelations;
	/// <summary>
	/// Filled by ChaAI.Start in the same order as positionRelations.
	/// </summary>
	public ChaBattlePosition[] nearPositions = new ChaBattlePosition[3];
	
	public ChaBattlePosition(int num)
	{
		this.num = num;
	}
	
	static ChaBattlePosition ()
	{
		positionRelations = new List<int[]>();
		positionRelations.Add(new int[]{3, 1, 2});
		positionRelations.Add(new int[]{2, 0, 3});
		positionRelations.Add(new int[]{1, 3, 0});
		positionRelations.Add(new int[]{0, 2, 1});
	}
	
	/// <summary>
	/// True when the vertically adjacent slot on the same side is held by a character within one
	/// unit of the owner, i.e. another attacker is stacked beside this slot.
	/// </summary>
	public bool HasNearFriend()
	{
		if(null != nearPositions[0].enemy)
		{
			if(ChaAI.IsFar(nearPositions[0].enemy, owner))
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A slot held by a different character is refused; otherwise the slot is usable only if its
	/// ready node exists and is walkable.
	/// </summary>
	public bool CanArrangeTo(BaseCharactor target)
	{
		if(null != enemy && target != enemy)
		{
			return false;
		}
		GridNode node = GetReadyNode(target);
		if(node != null && node.walkable)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Evicts a different current holder through that holder's own AI, so its bPosition is cleared
	/// too, before taking the slot.
	/// </summary>
	public void Register(BaseCharactor target)
	{
		if(null != enemy && target != enemy)
		{
			this.enemy.ai.UnRegisterPosition();
		}
		this.enemy = target;
	}
	
	public void UnRegister()
	{
		this.enemy = null;
	}
	
	/// <summary>
	/// Returns the grid cell target should stand on for this slot: width columns to the slot's side
	/// of the owner and one row up or down. Example: owner at cell (10,5), width 3, slot 2 gives
	/// (7,4). May return null off the grid.
	/// </summary>
	public GridNode GetReadyNode(BaseCharactor target)
	{
		int width = ChaAI.GetGridWidth(owner, target);
		
		GridNode selfNode = Syrivel.plugins.MapGridFactory.instance.GetNode(owner.transform.position);
		int x = selfNode.x;
		int y = selfNode.y;
		
		if(0 == num)
		{
			x += width;
			y ++;
		}
		else if(3 == num)
		{
			x += width;
			y --;
		}
		else if(1 == num)
		{
			x -= width;
			y ++;
		}
		else
		{
			x -= width;
			y --;
		}
		
		GridNode newNode = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x, y);
		
		return newNode;
	}
	
	/// <summary>
	/// Same column offset as GetReadyNode but on the owner's own row, i.e. directly level with it.
	/// </summary>
	public GridNode GetPositiveNode(BaseCharactor target)
	{
		int width = ChaAI.GetGridWidth(owner, target);
		
		GridNode selfNode = Syrivel.plugins.MapGridFactory.instance.GetNode(owner.transform.position);
		int x = selfNode.x;
		int y = selfNode.y;
		
		if(0 == num)
		{
			x += width;
		}
		else if(3 == num)
		{
			x += width;
		}
		else if(1 == num)
		{
			x -= width;
		}
		else
		{
			x -= width;
		}
		
		GridNode newNode = Syrivel.plugins.MapGridFactory.instance.grid.GetNode(x, y);
		
		return newNode;
	}
	
	/// <summary>
	/// True when the slot lies on the side of the owner where target currently stands (slots 1 and
	/// 2 when target is to the left, 0 and 3 otherwise).
	/// </summary>
	public bool InSameDirection(BaseCharactor target)
	{
		if(target.transform.position.x < owner.transform.position.x)
		{
			if(1 == num || 2 == num)
			{
				return true;
			}
			return false; 
		}
		else
		{
			if(0 == num || 3 == num)
			{
				return true;
			}
			return false;
		}
	}
}

public class ChaAI : MonoBehaviour {
	
	/// <summary>
	/// Shared counter handed out by RegisterPosition; a lower attackSNum means the pairing was made
	/// earlier. Reset with InitNextAttackSNum.
	/// </summary>
	public static int nextAttackSNum;
	[ReadOnly]
	public int attackSNum;
	[ReadOnly]
	public bool hasTarget;
	[ReadOnly]
	public bool inTargetLeft;
	[ReadOnly]
	public bool inSameDirection;
	[ReadOnly]
	public bool targetIsAttackingMe;
	[ReadOnly]
	public bool far;
	[ReadOnly]
	public bool hasNearFriend;
	[ReadOnly]
	public bool positiveHasTowNearEnemies;
	[ReadOnly]
	public bool inAttackArea;
	/// <summary>
	/// Quadrant of this character relative to its target, compared against bPosition.num to see
	/// whether it already stands on its slot's side.
	/// </summary>
	[ReadOnly]
	public int quadrantNumOfTarget;
	
	/// <summary>
	/// Slot on the current target that this character has claimed; null when it holds none.
	/// </summary>
	public ChaBattlePosition bPosition;
	
	[ReadOnly]
	public GridNode currentNode;
	
	
	/// <summary>
	/// This character's own four slots, which enemies claim; built in Start.
	/// </summary>
	public List<ChaBattlePosition> battlePositions = new List<ChaBattlePosition>();
	
	public bool patrol = true;
	public bool speek = true;
	public Vector2 patrolDis = new Vector2(1f, 0.8f);
	public float minPatrolInterval = 2.5f; 
	public float maxPatrolInterval = 4f; 
	public float minSpeekInterval = 10f; 
	public float maxSpeekInterval = 30f;

	BaseCharactor cha;
	NPCController controller;
	float nextMoveTime;
	bool waitToGo;
	/// <summary>
	/// Set to the current time on every frame spent fighting, so patrol and speech only run on
	/// later frames.
	/// </summary>
	float lastFreedomTime;
	
	float nextSpeekTime;
	bool waitToSpeek;
	private List<ConversationContent> _conversations;
	
	/// <summary>
	/// Built lazily once cha is set; a null speech list still caches an empty list so it is not
	/// rebuilt. Show time scales with length: up to 10 characters 2 s, 11 to 19 characters 3 s, 20
	/// or more 4 s.
	/// </summary>
	List<ConversationContent> conversations
	{
		get
		{
			if(null == _conversations && null != cha)
			{
				_conversations = new List<ConversationContent>();
				List<string> chaSpeeks =  LanguageUtil.GetChaSpeekList(cha.charactorName);
				if(null != chaSpeeks)
				{
					for(int i=0; i<chaSpeeks.Count; i++)
					{
						ConversationContent conver = new ConversationContent();
						conver.content = chaSpeeks[i];
						if(chaSpeeks[i].Length <= 10)
						{
							conver.showTime = 2f;
						}
						else if(chaSpeeks[i].Length < 20)
						{
							conver.showTime = 3f;
						}
						else
						{
							conver.showTime = 4f;
						}
						_conversations.Add(conver);
					}
				}
			}
			return this._conversations;
		}
	}
	
	[HideInInspector]
	public Vector3 moveToPos;
	
	float attackRadiusFactor = 0.8f;
	
	float goToOffDis = 0.15f;

	private bool _enable = true;
	public bool enable
	{
		get
		{
			return this._enable;
		}
		set
		{
			_enable = value;
		}
	}
		    
	// Use this for initialization
	
	public void Init(BaseCharactor _cha)
	{
		// Start copies cha into every slot's owner, so Init has to run before Start or the slots
		// get a null owner.
		this.cha = _cha;
		this.controller = _cha.controller;
		cha.AddOnDieEvent(OnDie);
	}

	void Start () 
	{	
		battlePositions.Add(new ChaBattlePosition(0));
		battlePositions.Add(new ChaBattlePosition(1));
		battlePositions.Add(new ChaBattlePosition(2));
		battlePositions.Add(new ChaBattlePosition(3));
		
		battlePositions[0].owner = this.cha;
		battlePositions[1].owner = this.cha;
		battlePositions[2].owner = this.cha;
		battlePositions[3].owner = this.cha;
		
		// Each neighbour list mirrors positionRelations for the same index; GetBPositionFor walks
		// it in this order.
		battlePositions[0].nearPositions[0] = battlePositions[3];
		battlePositions[0].nearPositions[1] = battlePositions[1];
		battlePositions[0].nearPositions[2] = battlePositions[2];
		
		battlePositions[1].nearPositions[0] = battlePositions[2];
		battlePositions[1].nearPositions[1] = battlePositions[0];
		battlePositions[1].nearPositions[2] = battlePositions[3];
		
		battlePositions[2].nearPositions[0] = battlePositions[1];
		battlePositions[2].nearPositions[1] = battlePositions[3];
		battlePositions[2].nearPositions[2] = battlePositions[0];
		
		battlePositions[3].nearPositions[0] = battlePositions[0];
		battlePositions[3].nearPositions[1] = battlePositions[2];
		battlePositions[3].nearPositions[2] = battlePositions[1];
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Ends a player-ordered move once within goToOffDis (0.15 units) of moveToPos, clearing
		// the marker only for the hero currently being moved, or when there is no HeroController.
		if(cha.playerControl)
		{
			if(moveToPos != Vector3.zero)
			{
				Vector2 d = moveToPos - transform.position;
				if(d.SqrMagnitude() < goToOffDis * goToOffDis)
				{
					if(null != EFXManager.instance)
					{
						if(null == HeroController.instance || HeroController.instance.currentMoveHero == this.cha)
						{
							moveToPos = Vector3.zero;
							EFXManager.instance.GoToOff();
						}
					}
				}
			}
		}
		
		// Hands control back to the AI as soon as the player-ordered move leaves the character
		// idle.
		if(cha.playerControl && cha.isIdle)
		{
			cha.playerControl = false;
		}
		
		if(null != GameManager.instance)
		{
			if(!GameManager.instance.paused)
			{
				if(GameManager.instance.isBegin && CharactorUtil.IsValid(cha))
				{
					if(null == GameVedioManager.instance || GameVedioManager.instance.mode != GameVedioMode.rePlay)
					{
						// Runs before any decision so grid occupancy and currentNode are current
						// for the walkability checks below.
						UpdateCurrentNode();
						if(cha.attackType == AttackType.Melee)
						{
							UpdateStatus();
							if(enable && !cha.isPlayingSkill)
							{
								FindTarget();
								if(!this.cha.playerControl)
								{
									Move();
								}
							}
						}
						else
						{
							if(cha.attackType == AttackType.LongRange)
							{
								if(enable && !cha.isPlayingSkill)
								{
									// A long-range character stuck on an unwalkable cell first
									// steps out; targeting waits until that move is issued.
									if(!GetOutHere())
									{
										if(null == currentNode || currentNode.walkable)
										{
											LongRangeFindTarget();
											if(!cha.playerControl)
											{
												LongRangeMoveToTarget();
											}
										}
									}
								}
							}
						}
					}
				}
				// Patrol runs on every unpaused frame, even before the game has begun; it checks
				// combat state itself.
				DoPatrol();
			}
			else
			{	
				if(enable)
				{
					if(cha.isAttacking)
					{
						controller.Idle();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only when standing still on an unwalkable cell with an attackable target on a walkable cell:
	/// asks the behaviour for an exit cell toward the target and moves to its centre. Returns true
	/// when a move was issued.
	/// </summary>
	bool GetOutHere()
	{
		if(!this.cha.isRunning)
		{
			if(null != currentNode && !currentNode.walkable)
			{
				if(IsCanAttack(this.cha.currentTarget))
				{
					GridNode targetNode = MapGridFactory.instance.GetNode(this.cha.currentTarget.transform.position);
					if(null != targetNode && targetNode.walkable)
					{
						GridNode newNode = cha.behaviour.GetMeOutOfHere(currentNode, targetNode);
						if(null != newNode)
						{
							this.cha.behaviour.MoveTo(MapGridFactory.instance.GetNodeCenter(newNode.x, newNode.y), false);
							return true;
						}
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Keeps the grid's occupant lists in step with the character: leaves the old node before
	/// joining the new one. A null node keeps the previous registration.
	/// </summary>
	void UpdateCurrentNode()
	{
		GridNode newNode = MapGridFactory.instance.GetNode(transform.position);
		if(newNode != null && newNode != currentNode)
		{
			if(null != currentNode)
			{
				currentNode.Remove(this.cha);
			}
			currentNode =  newNode;
			currentNode.Add(this.cha);
		}
	}
	
	/// <summary>
	/// Picks among attackable enemies in the attack area. Enemies already targeting this character
	/// always beat ones that are not; within the same group the nearest wins. With no candidate the
	/// existing target is kept.
	/// </summary>
	void LongRangeFindTarget()
	{
		List<BaseCharactor> enimies = this.cha.attackArea.enimies;
		
		BaseCharactor newTarget = null;
		
		float minDis = 0;
		
		for(int i=0; i<enimies.Count; i++)
		{
			if(IsCanAttack(enimies[i]))
			{
				float d = ((Vector2)(enimies[i].transform.position - this.cha.transform.position)).sqrMagnitude;
				// A candidate not targeting this character never replaces a chosen one that is.
				if(null == newTarget 
					|| ( 
						this.cha != newTarget.currentTarget && this.cha == enimies[i].currentTarget
						|| this.cha != newTarget.currentTarget && this.cha != enimies[i].currentTarget && d < minDis
						|| this.cha == newTarget.currentTarget && this.cha == enimies[i].currentTarget && d < minDis
					   ))
				{
					newTarget = enimies[i];
					minDis = d;
				}
			}
		}
		
		if(null != newTarget)
		{
			controller.SetTarget(newTarget);
		}
	}
	
	/// <summary>
	/// Uses hysteresis. While running it stops only inside attackRadius times 0.8 times a random
	/// 0.8 to 1, e.g. radius 5 gives 3.2 to 4 units; once stopped it keeps firing out to the full 5
	/// units, so it does not flicker between moving and attacking at the edge.
	/// </summary>
	void LongRangeMoveToTarget()
	{
		if(IsCanAttack(this.cha.currentTarget) && this.cha.currentTarget.camp != this.cha.camp)
		{
			float d = ((Vector2)(this.cha.currentTarget.transform.position - this.cha.transform.position)).sqrMagnitude;
			
			if(this.cha.isRunning)
			{
				if(d <= Mathf.Pow(cha.property.attackRadius * attackRadiusFactor * UnityEngine.Random.Range(0.8f, 1f), 2))
				{
					controller.SustainedAttack();
				}
				else
				{
					GridNode newNode = MapGridFactory.instance.GetNode(cha.currentTarget.transform.position);
					controller.MoveTo(newNode);
				}
			}
			else
			{
				if(d <= Mathf.Pow(cha.property.attackRadius, 2))
				{
					controller.SustainedAttack();
				}
				else
				{
					GridNode newNode = MapGridFactory.instance.GetNode(cha.currentTarget.transform.position);
					controller.MoveTo(newNode);
				}
			}
			// Marks the character as engaged, which holds off DoPatrol.
			lastFreedomTime = Time.time;
		}
		else
		{
			if(this.cha.isAttacking)
			{
				controller.Idle();
			}
		}
	}
	
	/// <summary>
	/// Decides whether to search for a new slot, then switches only when the found slot is clearly
	/// better. Relies on the flags set by UpdateStatus this frame.
	/// </summary>
	void FindTarget()
	{	
		bool needChangTarget = false;
		// The current slot is kept only with a near, AI-controlled target. If that target is also
		// attacking this character and this character registered later, it must stand in the
		// reciprocal of the target's slot on it, or it searches again.
		if(hasTarget && !far && !bPosition.owner.playerControl)
		{
			if(targetIsAttackingMe)
			{
				if(attackSNum > bPosition.owner.ai.attackSNum)
				{
					int leftPos = ChaBattlePosition.positionRelations[bPosition.owner.ai.bPosition.num][2];
					if(bPosition.num != leftPos)
					{
						needChangTarget = true;
					}
				}
			}
			else
			{
				needChangTarget = true;
			}
		}
		else
		{
			needChangTarget = true;
		}
		if(needChangTarget)
		{
			
			ChaBattlePosition myReadyPosition = SearchBPosFromAttackingMeEnemies();
			// Prefers taking the reciprocal slot on a nearby enemy already attacking this
			// character; falls back to the nearest free slot when none is found or its owner is
			// over one unit away.
			if(null == myReadyPosition || IsFar(this.cha, myReadyPosition.owner))
			{
				myReadyPosition = SearchBestPotion();
			}
			
			if(null != myReadyPosition && myReadyPosition != bPosition)
			{
				bool changTarget = false;
				if(null != bPosition)
				{
					if(bPosition.owner != myReadyPosition.owner)
					{
						Vector2 d1 = bPosition.owner.transform.position - transform.position;
						float dis1 = d1.magnitude;
						Vector2 d2 = myReadyPosition.owner.transform.position - transform.position;
						float dis2 = d2.magnitude;
						
						// Moves to a different enemy only when it is more than 0.5 units closer,
						// or merely closer if the current target is player-controlled.
						if( dis1 > (dis2 + 0.5f) || ( dis2 < dis1  && bPosition.owner.playerControl) )
						{
							changTarget = true;	
						}
						else
						{
							changTarget = false;
						}
					}
					else
					{
						// Same enemy: keep the slot if this character already stands in the
						// quadrant the slot names (when mutually engaged) or on the slot's side
						// (otherwise).
						if(targetIsAttackingMe)
						{
							if(quadrantNumOfTarget == bPosition.num)
							{
								changTarget = false;
							}
							else
							{
								changTarget = true;
							}
						}
						else
						{
							if(bPosition.InSameDirection(this.cha))
							{
								changTarget = false;	
							}
							else
							{
								changTarget = true;
							}
						}
					}
				}
				else
				{
					changTarget = true;
				}
				if(changTarget)
				{
					RegisterPosition(myReadyPosition);
					UpdateStatus();
				}
			}
		}
	}
	
	/// <summary>
	/// Mutually engaged characters that registered earlier, or anyone facing a player-controlled
	/// target, attack on the spot once within range instead of repositioning.
	/// </summary>
	void Move()
	{
		if(null != bPosition && null != bPosition.owner && bPosition.owner.camp != this.cha.camp)
		{
			// Parsed as (targetIsAttackingMe && attackSNum < owner's) || owner.playerControl.
			if(this.targetIsAttackingMe && attackSNum < bPosition.owner.ai.attackSNum || bPosition.owner.playerControl)
			{
				if(inAttackArea)
				{
					controller.SustainedAttack();
					return;
				}
			}
			GridNode node = null;
			// With another attacker beside this slot or near enemies on the facing side, the
			// diagonal ready cell is preferred; otherwise the level cell directly beside the
			// target is, each falling back to the other.
			if(hasNearFriend || positiveHasTowNearEnemies)
			{
				node = bPosition.GetReadyNode(this.cha);
				if(null == node || !node.walkable)
				{
					node = bPosition.GetPositiveNode(this.cha);
				}
			}
			else
			{
				node = bPosition.GetPositiveNode(this.cha);
				if(null == node || !node.walkable)
				{
					node = bPosition.GetReadyNode(this.cha);
				}
			}
			
			// Attacks only after coming to rest on the chosen cell; an unwalkable or null choice
			// issues no move.
			if(!this.cha.isRunning && IsInGrid(node))
			{
				controller.SustainedAttack();
			}
			else
			{
				if(null != node && node.walkable)
				{
					controller.MoveTo(node);
				}
			}
		}
		else
		{
			if(this.cha.isAttacking)
			{
				controller.Idle();
			}
		}
		
	}
	
	/// <summary>
	/// Wandering and idle speech, run only when not replaying, enabled, allowed to patrol and
	/// controllable.
	/// </summary>
	void DoPatrol()
	{
		if(null == GameVedioManager.instance || GameVedioManager.instance.mode != GameVedioMode.rePlay)
		{
			if(enable)
			{
				if(patrol && CharactorUtil.IsValid(cha))
				{	
					if(cha.controllable)
					{
						// Player control or a live target counts as busy: timers are reset so a
						// wander is due and speech is rescheduled once the character is free
						// again.
						if(cha.playerControl || GameManager.instance.isBegin && IsCanAttack(cha.currentTarget))
						{
							lastFreedomTime = Time.time;
							nextSpeekTime = Time.time;
							waitToGo = true;
							waitToSpeek = false;
						}
						else
						{
							if(lastFreedomTime < Time.time)
							{
								if(waitToGo && nextMoveTime < Time.time)
								{
									waitToGo = false;
									
									// Picks a random offset within plus or minus patrolDis, halved
									// outside the main scene, and moves only if the point is on
									// screen.
									Vector2 pDis = new Vector2(this.patrolDis.x, this.patrolDis.y);
									if(!GameManager.inMainScene)
									{
										pDis /= 2;
									}
									Vector2 pos = transform.position + new Vector3(UnityEngine.Random.Range(- pDis.x, pDis.x), UnityEngine.Random.Range(- pDis.y, pDis.y), 0);
									
									if(InMainCameraView(pos))
									{
										cha.controller.MoveToPoint(pos);
									}
								}
								
								// Once the previous wander ends and the character is idle, the
								// next one is scheduled.
								if(cha.isIdle && !waitToGo)
								{
									waitToGo = true;
									if(lastFreedomTime < minPatrolInterval)
									{
										nextMoveTime = Time.time + UnityEngine.Random.Range(0f, maxPatrolInterval);
									}
									else
									{
										nextMoveTime = Time.time + UnityEngine.Random.Range(minPatrolInterval, maxPatrolInterval);
									}
								}
								
								// Speech follows the same two-step pattern: say a random line when
								// due, then schedule the next between minSpeekInterval and
								// maxSpeekInterval seconds.
								if(speek && conversations.Count > 0 && null != ConversationUtil.instance)
								{
									if(waitToSpeek && nextSpeekTime < Time.time)
									{
										waitToSpeek = false;
										ConversationContent conver = conversations[UnityEngine.Random.Range(0, conversations.Count)];
										ConversationUtil.instance.ShowConversation(cha, conver.content, conver.showTime);
									}
									if(!waitToSpeek)
									{
										waitToSpeek = true;
										nextSpeekTime = Time.time + UnityEngine.Random.Range(minSpeekInterval, maxSpeekInterval);
									}
								}	
							}
						}	
					}
				}		
			}
		}
	}
	
	bool InMainCameraView(Vector2 pos)
	{
		return GlobalUtil.InMainCameraView(pos);
	}
	
	/// <summary>
	/// Scans attackable enemies in range, taking each one closer than the best so far that yields a
	/// slot. minDis updates only when a slot is found, so enemies with no free slot never block
	/// farther ones.
	/// </summary>
	ChaBattlePosition SearchBestPotion()
	{
		ChaBattlePosition bestPosition = null;
		
		float minDis = 0; 
		
		List<BaseCharactor> eners = this.cha.attackArea.enimies;
		for(int i=0; i<eners.Count; i++)
		{
			if(IsCanAttack(eners[i]))
			{
				float dis = ((Vector2)(eners[i].transform.position - this.transform.position)).sqrMagnitude;
				if(dis < minDis || bestPosition == null)
				{
					// An enemy already attacking this character offers its reciprocal slot first
					// (the cell this character stands next to); otherwise the nearest free slot
					// around that enemy is used.
					if(null != eners[i].ai.bPosition && eners[i].ai.bPosition.owner == this.cha)
					{				
						int index = eners[i].ai.bPosition.num;
						int targetIndex = ChaBattlePosition.positionRelations[index][2];
						
						ChaBattlePosition newPosition = eners[i].ai.battlePositions[targetIndex];
						
						//第一种情况 检索自己左边是否空
						GridNode node = newPosition.GetReadyNode(this.cha);
						if(null != node && node.walkable)
						{
							minDis = dis;
							bestPosition = eners[i].ai.battlePositions[targetIndex];
						}
						//第二种情况 检索敌人附近位置
						else
						{
							ChaBattlePosition pos = eners[i].ai.GetBPositionFor(this.cha);
							if(null != pos)
							{
								minDis = dis;
								bestPosition = pos;
							}
						}
					}
					else
					{
						ChaBattlePosition pos = eners[i].ai.GetBPositionFor(this.cha);
						if(null != pos)
						{
							minDis = dis;
							bestPosition = pos;
						}
					}
				}
			}
		}
		
		return bestPosition;
	}
	
	/// <summary>
	/// Checks this character's own slots in order 0 to 3 for a near, non-invincible attacker, and
	/// returns the first reciprocal slot on that attacker which is walkable and unclaimed.
	/// </summary>
	ChaBattlePosition SearchBPosFromAttackingMeEnemies()
	{
		ChaBattlePosition pos = null;
		for(int i=0; i<this.battlePositions.Count; i++)
		{
			if(null != battlePositions[i].enemy  && !battlePositions[i].enemy.invincible)
			{
				if(!IsFar(this.cha, battlePositions[i].enemy))
				{				
					int index = battlePositions[i].num;
					int targetIndex = ChaBattlePosition.positionRelations[index][2];
					
					ChaBattlePosition newPosition = battlePositions[i].enemy.ai.battlePositions[targetIndex];
					
					GridNode node = newPosition.GetReadyNode(this.cha);
					if(null != node && node.walkable && null == newPosition.enemy)
					{
						pos = newPosition;
						break;	
					}
				}
			}
		}
		return pos;
	}
	
	/// <summary>
	/// Drops or validates bPosition, then recomputes the flags that FindTarget and Move read.
	/// Called every melee frame and right after a new registration.
	/// </summary>
	public void UpdateStatus()
	{
		if(null != bPosition && null != bPosition.owner)
		{
			// A same-camp or invincible owner, or player control of this character, releases the
			// slot.
			if(this.cha.playerControl || bPosition.owner.camp == this.cha.camp || bPosition.owner.invincible)
			{
				UnRegisterPosition();
			}
		}
		
		if(null != bPosition && null != bPosition.owner)
		{
			if(IsCanAttack(bPosition.owner))
			{
				GridNode node = bPosition.GetReadyNode(this.cha);
				if(null == node ||!node.walkable)
				{
					UnRegisterPosition();
				}
				else
				{
					// Mutually engaged and registered later: if the reciprocal slot on the target
					// is available, release the current one so the next search can take it.
					if(null != bPosition.owner.ai.bPosition && bPosition.owner.ai.bPosition.owner == this.cha && attackSNum > bPosition.owner.ai.attackSNum)
					{					
						int index = bPosition.owner.ai.bPosition.num;
						int targetIndex = ChaBattlePosition.positionRelations[index][2];
						if(targetIndex != bPosition.num)
						{
							ChaBattlePosition newPosition = bPosition.owner.ai.battlePositions[targetIndex];
							if(newPosition.CanArrangeTo(this.cha))
							{
								UnRegisterPosition();
							}
						}
					}
				}
			}
			else
			{
				// The owner cannot be attacked, so the reference is dropped without touching the
				// slot's enemy field.
				bPosition = null;
			}
		}
		
		// The slot's enemy check matters because another attacker's Register may have evicted this
		// character.
		if(null != bPosition && IsCanAttack(bPosition.owner) && bPosition.enemy == this.cha)
		{
			hasTarget = true;
			far = IsFar();
			if(this.transform.position.x < bPosition.owner.transform.position.x)
			{
				inTargetLeft = true;
			}
			else
			{
				inTargetLeft = false;
			}
			
			inSameDirection = bPosition.InSameDirection(this.cha);
			if(null != bPosition.owner.ai.bPosition && bPosition.owner.ai.bPosition.owner == this.cha)
			{
				targetIsAttackingMe = true;
			}
			else
			{
				targetIsAttackingMe = false;
			}
			
			hasNearFriend = bPosition.HasNearFriend();
			
			// The two slots on this character's own side facing the target: a slot on the target's
			// left (1 or 2) means the target is to this character's right, so slots 0 and 3 are
			// checked, otherwise 1 and 2.
			int positiveIdx1 = 0;
			int positiveIdx2 = 0;
			if(bPosition.num == 1 || bPosition.num == 2)
			{
				positiveIdx1 = 0; 
				positiveIdx2 = 3;
			}
			else
			{
				positiveIdx1 = 1;
				positiveIdx2 = 2;
			}
			
			// When mutually engaged both facing slots must hold near enemies; otherwise one is
			// enough.
			if(targetIsAttackingMe)
			{
				if(null != battlePositions[positiveIdx1].enemy && !IsFar(this.cha, battlePositions[positiveIdx1].enemy) && null != battlePositions[positiveIdx2].enemy && !IsFar(this.cha, battlePositions[positiveIdx2].enemy))
				{
					positiveHasTowNearEnemies = true;
				}
				else
				{
					positiveHasTowNearEnemies = false;
				}
			}
			else
			{
				if( ( null != battlePositions[positiveIdx1].enemy && !IsFar(this.cha, battlePositions[positiveIdx1].enemy) ) || ( null != battlePositions[positiveIdx2].enemy && !IsFar(this.cha, battlePositions[positiveIdx2].enemy)) )
				{
					positiveHasTowNearEnemies = true;
				}
				else
				{
					positiveHasTowNearEnemies = false;
				}
			}
			
			quadrantNumOfTarget = InWhichQuadrant(bPosition.owner, this.cha);
			
			inAttackArea = IsInAttack();
			
		}
		else
		{
			bPosition = null;
			hasTarget = false;
		}
	}
	
	/// <summary>
	/// Tries the slot in the quadrant where target stands relative to this character, then its
	/// neighbours in nearPositions order; null if none can be arranged.
	/// </summary>
	public ChaBattlePosition GetBPositionFor(BaseCharactor target)
	{
		ChaBattlePosition pos = null;
		int quadrant = InWhichQuadrant(this.cha, target);
		if(quadrant < battlePositions.Count)
		{
			if(battlePositions[quadrant].CanArrangeTo(target))
			{
				pos = battlePositions[quadrant];
			}
			else if(battlePositions[quadrant].nearPositions[0].CanArrangeTo(target))
			{
				pos = battlePositions[quadrant].nearPositions[0];
			}
			else if(battlePositions[quadrant].nearPositions[1].CanArrangeTo(target))
			{
				pos = battlePositions[quadrant].nearPositions[1];
			}
			else if(battlePositions[quadrant].nearPositions[2].CanArrangeTo(target))
			{
				pos = battlePositions[quadrant].nearPositions[2];
			}
		}
		return pos;
	}
	
	/// <summary>
	/// Releases the old slot only if still held by this character, so an evicting character's claim
	/// is not wiped. Each new registration also retargets and takes the next sequence number.
	/// </summary>
	public void RegisterPosition(ChaBattlePosition newPosition)
	{
		if(null != bPosition && bPosition.enemy == this.cha)
		{
			bPosition.UnRegister();
		}
		if(null != newPosition)
		{
			newPosition.Register(this.cha);
			bPosition = newPosition;
			controller.SetTarget(newPosition.owner);
			attackSNum = nextAttackSNum ++;
		}
	}
	
	public void UnRegisterPosition()
	{
		if(null != bPosition)
		{
			bPosition.UnRegister();
			bPosition = null;
		}
	}
	
	bool IsFar()
	{
		return IsFar(this.cha, bPosition.owner);
	}
	
	/// <summary>
	/// True when the grid cells lie within the combined body width in columns and one row of each
	/// other.
	/// </summary>
	bool IsInAttack()
	{
		int width = GetGridWidth(this.cha, bPosition.owner);
		
		GridNode myNode = MapGridFactory.instance.GetNode(transform.position);
		GridNode targetNode = MapGridFactory.instance.GetNode(bPosition.owner.transform.position);
		if(null != myNode && null != targetNode)
		{
			if(Mathf.Abs(myNode.x - targetNode.x) <= width && Mathf.Abs(myNode.y - targetNode.y) <= 1)
			{
				return true;
			}
		}
		return false;
	}
	
	bool IsInGrid(GridNode targetNode)
	{
		return targetNode == MapGridFactory.instance.GetNode(transform.position);
	}
	
	/// <summary>
	/// Quadrant of target as seen from host: 0 right-above, 1 left-above, 2 left-below, 3
	/// right-below. Equal x counts as right and equal y as above; either argument null gives -1.
	/// </summary>
	public static int InWhichQuadrant(BaseCharactor host, BaseCharactor target)
	{
		int quadrant = -1;
		if(null == host || null == target)
		{
			return quadrant;
		}
		
		if(host.transform.position.x > target.transform.position.x)
		{
			if(host.transform.position.y > target.transform.position.y)
			{
				quadrant = 2;
			}
			else
			{
				quadrant = 1;
			}
		}
		else
		{
			if(host.transform.position.y > target.transform.position.y)
			{
				quadrant = 3;
			}
			else
			{
				quadrant = 0;
			}
		}
		
		return quadrant;
	}

	/// <summary>
	/// Compares squared 2D distance against 1, i.e. farther apart than one world unit; z is
	/// ignored.
	/// </summary>
	public static bool IsFar(BaseCharactor cha1, BaseCharactor cha2)
	{
		if(((Vector2)(cha1.transform.position - cha2.transform.position)).sqrMagnitude > 1f)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Half the summed body widths in cells, truncated, plus one. Example: widths 0.6 and 0.4 give
	/// 0.5; with cell width 0.2 that is 2.5, then 2, then 3 columns.
	/// </summary>
	public static int GetGridWidth(BaseCharactor cha1, BaseCharactor cha2)
	{
		float width = (cha1.GetBodySize().x + cha2.GetBodySize().x) / 2;
		int girdWidth = (int)(width / MapGridFactory.instance.cellSize.x) + 1;
		return girdWidth;
	}
	
	static bool IsCanAttack(BaseCharactor target)
	{
		if(CharactorUtil.IsValid(target) && !target.invincible)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Frees both the slot this character claimed and every slot on it held by others, and leaves
	/// its grid node.
	/// </summary>
	void OnDie()
	{
		UnRegisterPosition();
		if(currentNode != null)
		{
			currentNode.Remove(this.cha);
		}
		for(int i=0; i<battlePositions.Count; i++)
		{
			battlePositions[i].UnRegister();
		}
		if(null != HeroController.instance)
		{
			if(HeroController.instance.currentHero == this.cha || null == HeroController.instance.currentHero)
			{
				EFXManager.instance.GoToOff();
			}
		}
	}

	public static void InitNextAttackSNum()
	{
		nextAttackSNum = 0;
	}
}
