/// <summary>
/// A new thumbnail for a saved viewpoint: type "0" room, "1" panorama, "2" whole home.
/// </summary>
public class UpdateRenderCameraMainImageDto
{
    public string type;
    public string GUID;
    public string url;
}
