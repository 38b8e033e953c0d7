/*
 * Publishes the most recently awakened instance and its archive-initialisation data through a
 * static accessor.
 */
using UnityEngine;

public class GlobalInitArchiveManager : MonoBehaviour {

	//可用于初始化存档的数据
	public InitGameEntity initArchive;
	static private GlobalInitArchiveManager _instance;

	static public GlobalInitArchiveManager instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}
}
