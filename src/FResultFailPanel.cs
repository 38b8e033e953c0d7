/*
 * The defeat panel, which FResultPanel.Fail activates and then renders.
 */
using UnityEngine;

public class FResultFailPanel : MonoBehaviour
{
    public void Render()
    {
        
    }
}
