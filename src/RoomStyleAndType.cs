using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Region data for the address pickers: province -> city -> districts, read from the text asset
/// Resources/ProvinceCity.
/// </summary>
public class RoomStyleAndType
{
    static RoomStyleAndType instance;

    public static RoomStyleAndType Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RoomStyleAndType();
            }
            return instance;
        }
    }

    public Dictionary<string, Dictionary<string, List<string>>> proviceDic;

    RoomStyleAndType()
    {
        TextAsset data = Resources.Load<TextAsset>("ProvinceCity");
        proviceDic = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, List<string>>>>(data.text);
    }
}
