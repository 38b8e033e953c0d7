/*
 * Static entry points for LtPayStore; Exit reports true at once and never calls LtPayStore.Exit.
 */
using UnityEngine;
using System;

public class LtPayUtil 
{
	public static void Init()
	{
		LtPayStore.instance.InitApp ();
	}
	
	public static void Buy(string billingIndex, Action<bool> OnFinishBuy) 
	{
		LtPayStore.instance.Buy (billingIndex, OnFinishBuy);
	}

	public static void Exit(Action<bool> OnFinishExit)
	{
		OnFinishExit (true);
	}

	public static void ShowMoreGame()
	{
		LtPayStore.instance.ShowMoreGame ();
	}
}
