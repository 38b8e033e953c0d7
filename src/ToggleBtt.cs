/*
 * Flips a selected flag on each click of the attached Button and mirrors it into the Animator's
 * "selected" bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleBtt : MonoBehaviour {
    protected Button _button;
    protected Animator _ani;
    protected bool _selected;
    void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnClick);
        _ani = GetComponent<Animator>();
    }

    public void OnClick()
    {
        if (_selected)
        {
            _selected = false;
        }
        else{
            _selected = true;
        }
        _ani.SetBool("selected",_selected);
    }
}
