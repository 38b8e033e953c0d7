// Stand-in for UnityEngine.UI.CanvasScaler and GraphicRaycaster: components the code switches on and off; EventSystem.RaycastAll skips the graphics under a disabled raycaster.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
