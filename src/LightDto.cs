using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// A render light of a room (window light, ceiling light, downlight, spotlight, fill light).
/// </summary>
public class LightDto
{
    public string productGUID;
    public string coordinate;
    public string targetPointion;
    public string size;
    public string color;
    public double angle;
    public int angleX;
    public double marginFloor;
    public double brightness;
    public int temperature;
    public List<string> excludeList = new List<string>();
    public bool openAffectReflections;
    public bool closeAffectSpecualr;
    public bool isWindowsLight;
    public bool isSkyLight;
    public bool SetLightDistribution;
    public string defJsonStr;

    /// <summary>
    /// Keeps a JSON snapshot of the light's current (default) settings in defJsonStr.
    /// </summary>
    public void saveDefJsonStr()
    {
        defJsonStr = null;
        defJsonStr = JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// A copy of the light.
    /// </summary>
    public LightDto Clone()
    {
        return JsonConvert.DeserializeObject<LightDto>(JsonConvert.SerializeObject(this));
    }
}
