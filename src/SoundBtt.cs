using UnityEngine;

public class SoundBtt : MonoBehaviour
{
    public SoundData sound;

    private void Awake()
    {
        var btt = GetComponent<UnityEngine.UI.Button>();
        
        // Without a Button on this object, no listener is added and clicks play nothing.
        if(btt != null) btt.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        // Plays through the shared manager instance.
        GlobalSoundManager.instance.PlaySound(sound);
    }
}
