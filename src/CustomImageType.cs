/// <summary>
/// How a custom image is laid on its surface: tiled, stretched over it, or centred.
/// </summary>
public enum CustomImageType
{
    PingPu,
    ZhengPu,
    JuZhong
}
