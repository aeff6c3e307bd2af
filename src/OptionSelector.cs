/*
 * Links a province selector and a city selector through a nested dictionary from RoomStyleAndType.
 * Its keys are provinces, then cities, and each city holds a list of strings. Init subscribes to
 * the selectors' callbacks and fills the province selector. Each province pick refills the city
 * selector with that province's cities. The chosen names are kept for LocalPos, and SetSelectPos
 * presets both selectors from a located "province-city" string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OptionSelector : MonoBehaviour
{
    public ProvicialSelector provice;
    public ProvicialSelector city;
    public ProvicialSelector country;

    private string ProvinceName { get; set; }

    private string CityName { get; set; }

    private string CountryName { get; set; }

    /// <summary>
    /// Reads the shared dictionary on every access rather than keeping a copy.
    /// </summary>
    Dictionary<string, Dictionary<string, List<string>>> dic
    {
        get
        {
            return RoomStyleAndType.Instance.proviceDic;
        }
    }

    void Start()
    {
    }

    public void Init()
    {
        provice.CallBack += new Action<string>(ProvinceCallBack);
        city.CallBack += new Action<string>(CityCallBack);

        provice.Init(RefreshProvince);
    }

    public void BackPos()
    {
        provice.Init(RefreshProvince);

    }
    /// <summary>
    /// 根据返回的用户粗略定位信息 设定选择器
    /// </summary>
    /// <param name="localPos"></param>
    public void SetSelectPos(string localPos)
    {
        string[] pos = localPos.Split('-');
        // Input without a '-' splits into one part and leaves both selectors unchanged.
        if (pos.Length <= 1)
        {
            return;
        }
        string provi = pos[0];
        // If 市 or 省 appears anywhere in the part, the last character is dropped, so 广东省 becomes
        // 广东.
        if (provi.Contains("市") || provi.Contains("省"))
        {
            provi = provi.Remove(provi.Length - 1);
        }
        string cit = pos[1];
        if (cit.Contains("市"))
        {
            cit = cit.Remove(cit.Length - 1);
        }
        provice.SetCurrentPos(provi);
        city.SetCurrentPos(cit);
    }

    public string LocalPos
    {
        get
        {
            // Names not yet picked format as empty, giving "-" before any choice, or "广东-" when
            // only the province is set.
            return string.Format("{0}-{1}", this.ProvinceName, this.CityName);
        }
    }

    private void ProvinceCallBack(string name)
    {
        ProvinceName = name;
        // The city list comes from dic[ProvinceName], so a province name not in the dictionary
        // throws KeyNotFoundException.
        city.Init(this.RefreshCity(this.ProvinceName));
    }

    private void CityCallBack(string name)
    {
        CityName = name;
    }

    private void CountryCallBack(string name)
    {
        CountryName = name;
    }

    private List<string> RefreshProvince
    {
        get
        {
            List<string> reStr = new List<string>();
            foreach (string key in dic.Keys)
            {
                reStr.Add(key);
            }
            return reStr;
        }
    }

    private List<string> RefreshCity(string key)
    {
        List<string> reStr = new List<string>();
        foreach (string k in dic[key].Keys)
        {
            reStr.Add(k);
        }
        return reStr;
    }

    private List<string> RefreshCountry(string provice, string city)
    {
        return dic[provice][city];
    }

    void OnDestroy()
    {
        provice.CallBack -= new Action<string>(ProvinceCallBack);
        city.CallBack -= new Action<string>(CityCallBack);
        country.CallBack -= new Action<string>(CountryCallBack);
    }

}
