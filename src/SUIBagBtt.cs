/*
 * Toggle button for the item bag: a click reads the animator's bool parameter as the current open
 * state and flips it. It then updates both the bag item panel and the root UI's bag panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class SUIBagBtt : MonoBehaviour ,IPointerClickHandler{
    public SoundData openSound;
    public SoundData closeSound;
    public UIBagItemPanel itemBag;
    private Animator _ani;

    public string aniParam="selected";

    void Awake(){
        _ani=GetComponent<Animator>();
    }

    public void OnPointerClick (PointerEventData eventData){
        // The animator bool is the only record of whether the bag is open, and ShowBag keeps it in
        // step with the item panel.
        bool temp= _ani.GetBool(aniParam);
        if(temp){           
            ShowBag(false);
            FUIRoot.instance.ShowBagPanel(false);
        }else{           
            ShowBag(true);
            FUIRoot.instance.ShowBagPanel(true);
        }
    }

    public void ShowBag(bool show){
        if(show){
            _ani.SetBool(aniParam,true);
            itemBag.Show();
        }else{
            _ani.SetBool(aniParam,false);
            itemBag.Hide(); 
        }
    }
}
