/*
 * Keeps an int XOR-masked with a fixed constant; SetValue masks, GetValue unmasks, and ToString
 * prints the masked field.
 */
using UnityEngine;
using System;

[Serializable]
public struct ScriptInt{
	private const int KEY = 17389734;
	public int value;
	public int GetValue(){
		return value ^ KEY;
	}
	public void SetValue(int newValue){
		value = newValue ^ KEY;
	}
	public override string ToString(){
		return value + "";
	}
}
