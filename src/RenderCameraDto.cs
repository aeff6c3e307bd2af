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
}
