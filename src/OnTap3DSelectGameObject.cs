using UnityEngine;

/// <summary>
/// Picks what a tap hits in the 3D view.
/// </summary>
public class OnTap3DSelectGameObject : MonoBehaviour
{
    /// <summary>
    /// Casts a ray from the 3D camera through the screen point: the nearest object hit and the
    /// world point of the hit, or null and zero when nothing is hit. The 2D plan (under houseAnchor)
    /// is not part of the 3D view and is never hit, nor are the collision bodies of layer 15.
    /// </summary>
    public static void Get3DHitGameObject(Vector3 screenPos, out GameObject hitGObj, out Vector3 hitPoint)
    {
        hitGObj = null;
        hitPoint = Vector3.zero;
        Ray ray = GlobalObject.camera3D.ScreenPointToRay(screenPos);
        float nearest = float.PositiveInfinity;
        foreach (RaycastHit hit in Physics.RaycastAll(ray))
        {
            if (hit.distance < nearest && !hit.transform.IsChildOf(GlobalObject.houseAnchor.transform) && hit.collider.gameObject.layer != 15)
            {
                nearest = hit.distance;
                hitGObj = hit.collider.gameObject;
                hitPoint = hit.point;
            }
        }
    }
}
