// Stand-in for NGUI: UICamera, the event system of the camera it sits on. While a finger touches
// the screen it casts a ray from that camera through the finger and keeps the hit in lastHit; a
// press and release on the same collider, moving less than the click threshold, sends "OnClick"
// to the collider's GameObject. Raycast(screen point) casts the same ray from the enabled UI
// cameras and keeps the hit in lastHit.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The nearest collider hit by the last touch (empty when it hit nothing).</summary>
    public static RaycastHit lastHit;

    /// <summary>Farthest a touch may move between press and release and still be a click (pixels).</summary>
    const float ClickThreshold = 40f;

    GameObject pressed;
    Vector2 pressPosition;

    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }
        Camera cam = GetComponent<Camera>();
        if (cam == null || !cam.enabled)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        lastHit = Raycast(cam, touch.position);
        GameObject hitObject = lastHit.collider != null ? lastHit.collider.gameObject : null;
        if (touch.phase == TouchPhase.Began)
        {
            pressed = hitObject;
            pressPosition = touch.position;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            if (pressed != null && pressed == hitObject && Vector2.Distance(pressPosition, touch.position) < ClickThreshold)
            {
                pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            pressed = null;
        }
    }

    /// <summary>Casts a ray through the screen point from each enabled UI camera; lastHit is the
    /// nearest collider hit (empty when none). True when something was hit.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera ui in FindObjectsOfType<UICamera>())
        {
            Camera cam = ui.GetComponent<Camera>();
            if (!ui.enabled || cam == null || !cam.enabled)
            {
                continue;
            }
            lastHit = Raycast(cam, inPos);
            if (lastHit.collider != null)
            {
                return true;
            }
        }
        lastHit = new RaycastHit();
        return false;
    }

    static RaycastHit Raycast(Camera cam, Vector2 screenPos)
    {
        RaycastHit nearest = new RaycastHit();
        float best = float.PositiveInfinity;
        foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0))))
        {
            if (hit.distance < best)
            {
                best = hit.distance;
                nearest = hit;
            }
        }
        return nearest;
    }
}
