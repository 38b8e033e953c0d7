/*
 * Declares an iOS store type that keeps every MiniIStore default unchanged.
 */
using System.Xml.Serialization;
using UnityEngine;

public class MiniIOSStore : MiniIStore
{
}
