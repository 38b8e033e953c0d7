/*
 * Serializable wrapper around a list of EvbetoMatchResult.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EvbetoMatchList {
    public List<EvbetoMatchResult> list;
}
