/*
 * Holds the data of one product placed in a plan as public fields: its own and linked ids, size
 * and position strings, angle, margins, flags, material and light settings. It also answers
 * whether its category is one of a fixed set of cabinet categories.
 */
using System.Collections.Generic;

/// <summary>
/// A product placed in the plan: furniture, lights, ceilings, decorations.
/// </summary>
public class RoomProductDto
{
    public string gUID;
    public string productID;
    public int categoryID;
    public string MakeupID;
    public string RoomDtoGuid;
    public string wallGUID;
    public string onZhuZiGUID;
    public string BeddingGUID;
    /// <summary>
    /// Starts as an empty list, so callers can add to it without a null check unless something
    /// assigns null to it.
    /// </summary>
    public List<string> OnProductGUIDList = new List<string>();
    public string realSize;
    public string originalSize;
    public string coordinate;
    public double angle;
    public double marginFloor;
    public double marginLeft;
    public string FlipStatus;
    public int DeleteStatus;
    public bool isMiniVersion;
    /// <summary>
    /// Also starts as an empty list, for the same reason as OnProductGUIDList.
    /// </summary>
    public List<string> miniModelChangeMat = new List<string>();
    public bool ShowMatSameAs;
    public double lightRange;
    public double lightness;
    public string zhuZiTiJiaoXianID;
    public int zhuZiTiJiaoXianHeight;
    public string zhuZiDingXianID;
    public int zhuZiDingXianHeight;

    /// <summary>
    /// Whether the product is a cabinet (柜子): one of the cabinet and TV-cabinet categories.
    /// </summary>
    public bool checkCustomCabinet()
    {
        // Only the category ids listed below give true. Any other value falls through to false,
        // including 0, which a new object holds until categoryID is set. For example, categoryID
        // 1075 returns true and 1076 returns false.
        switch (categoryID)
        {
            //电视柜
            case 1075:
            case 22420:
            case 22970:
            //柜子 组合
            case 9036:
            case 9037:
            case 9038:
            case 9039:
            case 1156:
            case 1158:
            case 1045:
            case 1095:
            case 1115:
            case 1145:
            case 1180:
            case 22360:
            case 22470:
            case 22580:
            case 22590:
            case 22600:
            case 22610:
            case 22620:
            case 22680:
            case 22860:
            case 22910:
            case 22920:
                return true;
        }
        return false;
    }
}
