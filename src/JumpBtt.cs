/*
 * Button that starts hidden and is toggled through its static instance; a click calls
 * FBattleManager.JumpBeginCosPlay and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpBtt : MonoBehaviour {

    public static JumpBtt instance;

    private Button _button;

    public SoundData sound;

    void Awake() {
        instance = this;

        _button = GetComponent<Button>();

        _button.onClick.AddListener(() => {
            OnClick();
        });

        Hide();
    }

    private void OnClick() {
        FBattleManager.instance.JumpBeginCosPlay();
        GlobalSoundManager.instance.PlaySound(sound);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
