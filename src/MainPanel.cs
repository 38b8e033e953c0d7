/*
 * Base for main menu panels with a left-side tab menu. Init finds the "Left/mask" child, taking
 * the first Animator under mask as the arrow and every LeftMenuBtt in the panel as tabs; Init has
 * to run before Show for the tabs to work. Show re-clicks the remembered tab, or the first one,
 * without a sound.
 */
using UnityEngine;

public class MainPanel : MonoBehaviour {
	private Transform _leftMenu;
	private Animator _leftArrow;
	private LeftMenuBtt _currentBtt;
	private LeftMenuBtt[] _menuBtts;

	private RectTransform _rt;

	public virtual void Show() {
		gameObject.SetActive(true);
		if(_currentBtt == null && _menuBtts != null && _menuBtts.Length > 0) {
			_currentBtt = _menuBtts[0];
		}
		if(_currentBtt == null && _menuBtts != null && _menuBtts.Length > 0) {
			_currentBtt = _menuBtts[0];
		}
		// A silent click returns to this panel through OnLeftMenutBttClick, which restores the
		// arrow and highlight.
		if(_currentBtt != null) {
			_currentBtt.SendClick();
		}
	}

	public virtual void Hide() {
		gameObject.SetActive(false);
	}

	public void OnLeftMenutBttClick(LeftMenuBtt btt) {
		if(_currentBtt != null) {
			_currentBtt.CancelSelect();
		}
		_currentBtt = btt;
		// The arrow state is the 1-based tab index, so the first button sets state 1.
		for(int i=0; i<_menuBtts.Length; i++) {
			if(_menuBtts[i] == btt) {
				_leftArrow.SetInteger("state", i+1);
				break;
			}
		}
	}

	public virtual void Init() {
		_leftMenu = transform.FindChild("Left");
		if(_leftMenu != null) {
			Transform mask = _leftMenu.FindChild("mask");
			if(mask != null) {
				// The tab search starts from the whole panel, not from the mask, and includes
				// inactive objects.
				_leftArrow = mask.GetComponentsInChildren<Animator>(true)[0];
				_menuBtts = GetComponentsInChildren<LeftMenuBtt>(true);
			}
		}
	}
}
