/*
 * Static entry points that forward to the DxPayStore singleton; Buy uses the server-backed order
 * flow and takes a price, not a billing index.
 */
using UnityEngine;
using System;

public class DxPayUtil
{
	public static void Init()
	{
		DxPayStore.instance.InitApp ();
	}
	
	public static void Buy(string price, Action<bool> OnFinishBuy) 
	{
		DxPayStore.instance.BuyWithNet (price,OnFinishBuy);
	}

	public static void Exit(Action<bool> OnFinishExit)
	{
		DxPayStore.instance.Exit (OnFinishExit);
	}

	public static void ShowMoreGame()
	{
		DxPayStore.instance.ShowMoreGame ();
	}
}
