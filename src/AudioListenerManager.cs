/*
 * Moves audio listening off the main camera onto a new child object placed along Z by offsetZ. The
 * camera's own AudioListener is removed first, so only one listener remains. Camera.main must
 * exist when Awake runs.
 */
using UnityEngine;

public class AudioListenerManager : MonoBehaviour
{
    [Tooltip("Z轴偏移量")]
    public float offsetZ;//Z轴偏移量
    void Awake()
    {
        GameObject go = new GameObject();
        go.name = "gameAudioListener";
        go.transform.SetParent(Camera.main.transform);
        Vector3 p = Camera.main.transform.position;
        p.z = p.y + offsetZ;
        go.transform.position = p;
        var al = Camera.main.GetComponent<AudioListener>();
        GameObject.DestroyImmediate(al,true);
        go.AddComponent<AudioListener>();
    }
}
