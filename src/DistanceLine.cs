/// <summary>
/// One end of a ruler sent to the native app: the item's GUID, its product ID and list image.
/// </summary>
public class DistanceLine
{
    public string GUID;
    public string ID;
    public string SamllImageUrl;
}
