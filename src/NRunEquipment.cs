/*
 * Component holding a serialised list of property entries for equipment.
 */
using UnityEngine;
using System.Collections.Generic;
public class NRunEquipment : MonoBehaviour {

	public List<PropertyEntity> properties;
	void Start () 
	{
		Random.Range(0,10);
	}
}
