/*
 * Relays character-death notifications. Static methods attach listeners to the current instance's
 * delegate, and TriggerChaDieEvent invokes them. While no instance exists, all three silently do
 * nothing.
 */
using UnityEngine;
using System;

public class GlobalEventManager : MonoBehaviour {

	private static GlobalEventManager _instance = null;

	private Action<BaseCharactor> OnChaDieEvent;
	
	public static GlobalEventManager instance{
		get{
			return _instance;
		}
	}

	private void Awake()
	{
		// A new instance replaces the old one here, and listeners attached to the old instance are
		// not carried over.
		_instance = this;
	}
	#region Listen Trigger Event
	
	public static void ListenChaDieEvent(Action<BaseCharactor> OnChaDie)
	{
		if(instance!=null)
		{
			instance.OnChaDieEvent += OnChaDie;
		}
	}
	
	public static void StopListenChaDieEvent(Action<BaseCharactor> OnChaDie)
	{
		if(instance!=null)
		{
			instance.OnChaDieEvent -= OnChaDie;
		}
	}
	
	public static void TriggerChaDieEvent(BaseCharactor cha)
	{
		if(instance!=null && instance.OnChaDieEvent!=null)
		{
			instance.OnChaDieEvent(cha);
		}
	}
	
	#endregion
}
