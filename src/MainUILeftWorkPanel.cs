/*
 * Base for work panels that have a column of left menu buttons. Init numbers each child button in
 * GetComponentsInChildren order, inactive ones included, subscribes to its selection and
 * initializes it. bttIndex then reports the last selected index.
 */
using UnityEngine;

public abstract class MainUILeftWorkPanel : MainUIWorkPanel
{
    protected MainUILeftMenuBtt[] _leftBtts;

    private int _bttIndex;//上次选择的按钮

    public override void Init()
    {
        base.Init();

        _leftBtts = GetComponentsInChildren<MainUILeftMenuBtt>(true);
        for(int i=0;i<_leftBtts.Length;i++){
            _leftBtts[i].index = i;
            //选择回调
            _leftBtts[i].OnSelectActionEvent += OnLeftBttSelect;
            _leftBtts[i].Init();
        }
    }

    /// <summary>
    /// Subclasses that override this must call the base, or bttIndex stops updating.
    /// </summary>
    protected virtual void OnLeftBttSelect(MainUILeftMenuBtt btt){
        _bttIndex = btt.index;
    }

    public int bttIndex{
        get{
            return _bttIndex;
        }
    }
}
