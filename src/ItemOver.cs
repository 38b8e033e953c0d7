/*
 * Publishes the most recently awakened instance and its image through a static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemOver : MonoBehaviour
{

    public static ItemOver instance;
    public Image image;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }
}
