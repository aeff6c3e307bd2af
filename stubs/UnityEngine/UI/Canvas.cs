// Stand-in for the Unity engine: the uGUI Canvas, CanvasScaler and GraphicRaycaster. A root canvas
// (placed by the scene) covers the screen, one unit a pixel.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
    }

    /// <summary>Finds the active graphics of its canvas under a screen point, topmost first.</summary>
    public class GraphicRaycaster : MonoBehaviour
    {
        internal void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<RaycastResult>();
            foreach (Graphic g in GetComponentsInChildren<Graphic>())
                if (g.enabled && g.raycastTarget && g.Contains(eventData.position))
                    hits.Add(new RaycastResult { gameObject = g.gameObject });
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }
    }
}
