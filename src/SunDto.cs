using Newtonsoft.Json;

/// <summary>
/// The sun of a room or of the whole home: place, height, angle, colour and render preset.
/// </summary>
public class SunDto
{
    public string GUID;
    public bool isOpen;
    public bool IsHome;
    public int status;
    public int SunType;
    public string coordinate;
    public double angle;
    public double marginFloor;
    public int waiJing;
    public float SunBrightness;
    public bool isTargetDirectionalSun;
    public int kNum;
    public int r;
    public int g;
    public int b;
    public bool isAutoSet;
    public string rpsFileName;

    /// <summary>
    /// A copy of the sun.
    /// </summary>
    public SunDto Clone()
    {
        return JsonConvert.DeserializeObject<SunDto>(JsonConvert.SerializeObject(this));
    }
}
