using UnityEngine;

/// <summary>
/// Drops a footprint under the character at most once per footPrintInterval, which is scaled by
/// body size. The factory comes from the terrain type of the map-grid node under the character.
/// Left and right prints alternate.
/// </summary>
public class FootPrintManager : MonoBehaviour {
    public float footPrintInterval = 0.3f;

    private BaseCharactor _cha;

    public FootPrintFactory normalFoot;

    public FootPrintFactory snowFoot;

    public FootPrintFactory desertFoot;

    private bool _leftFoot;

    private float _lastFootTime;

    void Awake() {
        _cha = GetComponent<BaseCharactor>();
        // With a manager assigned, each factory pools finished prints instead of destroying them.
        normalFoot.footPrintManager = this;
        snowFoot.footPrintManager = this;
        desertFoot.footPrintManager = this;
    }

    public void DoFootPrint(Vector2 direction)
    {
        // The interval grows with body size: 0.3 s with bodySizeScale 2 gives one print every 0.6
        // s.
        if (_lastFootTime + footPrintInterval * scaleMul < Time.time)
        {
            Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.GetNode(this.transform.position);
            if (node != null)
            {
                FootPrint print = null;
                // Only None, Snow and Desert nodes get a print; any other node type leaves print
                // null and does nothing.
                if (node.type == Syrivel.plugins.NodeType.None)
                {
                    print = normalFoot.GetFootPrint();
                }
                else if (node.type == Syrivel.plugins.NodeType.Snow)
                {
                    print = snowFoot.GetFootPrint();
                }
                else if (node.type == Syrivel.plugins.NodeType.Desert)
                {
                    print = desertFoot.GetFootPrint();
                }
                if (print != null)
                {
                    print.transform.localScale = Vector3.one * scaleMul;
                    print.transform.position = this.transform.position;
                    print.Show(_leftFoot, direction);
                    // The foot side and the timer advance only when a print was actually placed.
                    _leftFoot = !_leftFoot;
                    _lastFootTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Falls back to 1 when no BaseCharactor is on the same GameObject.
    /// </summary>
    public float scaleMul { get { if (_cha != null) { return _cha.bodySizeScale; } return 1; } }

    void OnDestroy() {
        // Only pooled, idle prints are destroyed here.
        normalFoot.ClearAll();
        snowFoot.ClearAll();
        desertFoot.ClearAll();
    }
}
