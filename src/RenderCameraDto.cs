/// <summary>
/// A saved viewpoint: the 3D camera's lens and orbit pose, and its thumbnail.
/// </summary>
public class RenderCameraDto
{
    public string GUID;
    public string listImage;
    public float fieldOfView;
    public float clippingPlanes;
    public float targetLocalPositionX;
    public float targetLocalPositionY;
    public float targetLocalPositionZ;
    public float idealDistance;
    public float idealYaw;
    public float idealPitch;

    /// <summary>
    /// A new viewpoint (new GUID) holding the 3D camera's current field of view, near clip plane,
    /// orbit target position and orbit distance, yaw and pitch: what loadRenderCamera puts back.
    /// </summary>
    public static RenderCameraDto FromCurrentCamera()
    {
        RenderCameraDto dto = new RenderCameraDto();
        dto.GUID = System.Guid.NewGuid().ToString();
        UnityEngine.Camera camera = CHouse3D.cHouse3D._3DCamera.GetComponent<UnityEngine.Camera>();
        dto.fieldOfView = camera.fieldOfView;
        dto.clippingPlanes = camera.nearClipPlane;
        TBOrbit orbit = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>();
        UnityEngine.Vector3 target = orbit.target.localPosition;
        dto.targetLocalPositionX = target.x;
        dto.targetLocalPositionY = target.y;
        dto.targetLocalPositionZ = target.z;
        dto.idealDistance = orbit.idealDistance;
        dto.idealYaw = orbit.idealYaw;
        dto.idealPitch = orbit.idealPitch;
        return dto;
    }
}
