/*
 * Selectable menu button on the left side of a work panel; a click plays a sound and selects it.
 * The last selected button is kept in a static field shared by every instance. Selecting one
 * therefore deselects the previous one anywhere, then notifies OnSelectActionEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class MainUILeftMenuBtt : MonoBehaviour ,IPointerClickHandler
{
	public SoundData clickSound;

	public Action<MainUILeftMenuBtt> OnSelectActionEvent;

    private int _index;

    private Animator _ani;

    private static MainUILeftMenuBtt _currentBtt;

    public virtual void Init(){
    	// Init has to run before SelectShow, which uses the Animator fetched here.
    	_ani = GetComponent<Animator>();
    }

	public void OnPointerClick(PointerEventData eventData)
	{
        GlobalSoundManager.instance.PlaySound(clickSound);
        Select();
	}

    public void Select(){
        if(_currentBtt!=null && _currentBtt!=this){
            _currentBtt.SelectShow(false);
        }

        SelectShow(true);
        _currentBtt = this;
        if(OnSelectActionEvent!=null){
            OnSelectActionEvent(this);
        }
    }

    public virtual void SelectShow(bool show){
        // The bool is set only while the Animator's object is active in the hierarchy.
        if(_ani.gameObject.activeInHierarchy){
            _ani.SetBool("selected",show);
        }
    }
    
    public int index{
        get{
            return _index;
        }
        set{
            _index = value;
        }
    }
}
