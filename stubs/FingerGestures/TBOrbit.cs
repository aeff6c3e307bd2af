// Stand-in for the FingerGestures toolbox: TBOrbit, an orbit camera around target, as customised by
// the program (isrotate). It keeps an ideal distance, yaw and pitch; every LateUpdate it places its
// camera at that distance from the target, looking at it with that yaw and pitch. While isrotate
// is set, a drag on its GameObject (DragRecognizer's "OnDrag") turns it.
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
    public Transform target;
    public float initialDistance = 10f;
    public float minDistance = 1f;
    public float maxDistance = 30f;
    public float minPitch = -20f;
    public float maxPitch = 80f;
    /// <summary>Degrees turned per pixel of drag, times 0.02.</summary>
    public float yawSensitivity = 80f;
    public float pitchSensitivity = 80f;
    /// <summary>Whether a drag turns the camera.</summary>
    public bool isrotate;

    /// <summary>The pose the camera is placed at (written directly, they are not clamped).</summary>
    public float idealDistance;
    public float idealYaw;
    public float idealPitch;

    /// <summary>The ideal distance, kept between minDistance and maxDistance when set.</summary>
    public float IdealDistance
    {
        get { return idealDistance; }
        set { idealDistance = Mathf.Clamp(value, minDistance, maxDistance); }
    }

    void Start()
    {
        IdealDistance = initialDistance;
        Vector3 angles = transform.eulerAngles;
        idealYaw = angles.y;
        idealPitch = Mathf.Clamp(angles.x > 180f ? angles.x - 360f : angles.x, minPitch, maxPitch);
    }

    void OnDrag(DragGesture gesture)
    {
        if (!isrotate || !enabled)
        {
            return;
        }
        idealYaw += gesture.DeltaMove.x * yawSensitivity * 0.02f;
        idealPitch = Mathf.Clamp(idealPitch - gesture.DeltaMove.y * pitchSensitivity * 0.02f, minPitch, maxPitch);
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Quaternion rotation = Quaternion.Euler(idealPitch, idealYaw, 0);
        transform.rotation = rotation;
        transform.position = target.position - rotation * Vector3.forward * idealDistance;
    }
}
