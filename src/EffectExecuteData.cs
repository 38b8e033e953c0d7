/*
 * Serializable pair of integer values and string ids, both starting as empty lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EffectExecuteData : BaseEntity
{
    public List<int> values = new List<int>();
    public List<string> ids = new List<string>();
}
