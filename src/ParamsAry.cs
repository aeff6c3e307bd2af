/// <summary>
/// The values of an edit command (ChangeType.paramsAry). Sizes (length, width, height) and the
/// height above the floor (margin) are in mm; angles in degrees.
/// </summary>
public class ParamsAry
{
    /// <summary>Fine-tuning direction: "up", "down", "left" or "right".</summary>
    public string changeType;
    public double angle;
    /// <summary>Mirror state, as FlipStatus: two digits "XZ", each 1 when mirrored (X along the length, Z along the width), e.g. "00" none, "10", "01", "11".</summary>
    public string MirrorValue;
    public double LightValue;
    public double rangeValue;
    public double intensityValue;
    public double length;
    public double width;
    public double height;
    public double margin;
    public string productID;
    public bool isMiniVersion;
    public bool isCanEdit;
    public int isPingPu;
    public int isZhengPu;
    public int isJuZhong;
    public int Customindex;
    public int ChildProductID;
    public string roomProductGUID;
    public int PriceID;
    public int ModelID;
    public int MakeupID;
    /// <summary>New name of the selected room.</summary>
    public string roomName;
}
