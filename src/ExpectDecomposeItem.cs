/*
 * Pairs an item prefab with a rate: CalDecomposeItem reads it as a percent chance, and
 * DecomposeLegend reads it as a relative weight.
 */
using System;

[Serializable]
public class ExpectDecomposeItem
{
    public ABaseItem itemPre;
    public float ratePrecent;
}
