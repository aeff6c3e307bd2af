/*
 * Plain data containers for exporting a floor plan to CAD. They hold the option flags and format,
 * a request with customer, solution and device details, a status reply, and a geometry payload.
 * CAD_ExporttData groups that geometry into lists of CAD_LineData, CAD_DoorWinHole, CAD_Product
 * and CAD_RoomInfo, together with scale, origin point and the largest room length and width. None
 * of the types has behaviour: every member is an auto-property, so numbers start at zero, flags at
 * false, and strings, lists and dictionaries at null until a caller sets them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 设置菜单导出CAD的选项
/// </summary>
public class CAD_RequestData
{
    /// <summary>
    /// 是否导出墙面索引图
    /// </summary>
    public bool WallAllethicMap { get; set; }
    /// <summary>
    /// 是否导出家具的尺寸标注
    /// </summary>
    public bool FurnitureDimensionMap { get; set; }
    /// <summary>
    /// 导出类型
    /// </summary>
    public string Format { get; set; }
    /// <summary>
    /// 发送的邮箱地址
    /// </summary>
    public string Email { get; set; }
}

/// <summary>
/// Request for the export call. Format and EmailAddress cover the same ground as Format and Email
/// on CAD_RequestData, but nothing shown here copies values between the two types.
/// </summary>
public class ExportCADRequestData
{
    public int CustomerID { get; set; }
    /// <summary>
    /// 方案guid。
    /// </summary>
    public string SolutionGUID { get; set; }
    public string EmailAddress { get; set; }
    /// <summary>
    /// 客户端系统类型
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 客户端设备类型
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// 导出格式
    /// </summary>
    public string Format { get; set; }
    /// <summary>
    /// 方案json内容（transfer）
    /// </summary>
    public string SolutionJsonContent { get; set; }
}

/// <summary>
/// Reply status for an export call: a success flag plus an error text. The flag's lower-case name
/// is part of the public member name, so renaming it changes what callers bind to.
/// </summary>
public class ExportCADUnityCallStatus
{
    public bool status { get; set; }
    public string ErrorMessage { get; set; }
}

/// <summary>
/// Geometry payload for one export. The list and dictionary properties are not created here, so
/// each must be assigned before items are added to it.
/// </summary>
public class CAD_ExporttData
{
    //缩放比例
    public int Scale { get; set; }
    //原始坐标点
    public double infoPointX { get; set; }
    public double infoPointY { get; set; }
    // 房间最大长宽
    public double houseMaxLength { get; set; }
    public double houseMaxWidth { get; set; }

    //开关与DataManager里的方法会不一样，这里只是为了后台接受参数的方便
    //是否导出墙面索引图
    public bool WallAllethicMap { get; set; }
    //是否导出家具的尺寸标注
    public bool FurnitureDimensionMap { get; set; }

    //墙体线数据
    public List<CAD_LineData> WallLineList { get; set; }
    //涂鸦数据
    public Dictionary<string, List<CAD_LineData>> CommentsLineList { get; set; }
    /// <summary>
    /// Room doodle lines are kept as one flat list, unlike CommentsLineList, which groups lines
    /// under string keys.
    /// </summary>
    public List<CAD_LineData> CommentsLineInRoomList { get; set; }
    //墙上洞数据
    public List<CAD_DoorWinHole> DoorWinHoleList { get; set; }
    //商品模型数据

    public List<CAD_Product> ProductsList { get; set; }
    //房间信息
    public List<CAD_RoomInfo> RoominfoList { get; set; }
}
/// <summary>
/// A straight segment from a start point to an end point. The center coordinates stay 0 unless a
/// caller sets them.
/// </summary>
public class CAD_LineData
{
    public double StartPointX { get; set; }
    public double StartPointY { get; set; }
    public double EndPointX { get; set; }
    public double EndPointY { get; set; }
    //手绘开关用
    public double CenterPointX { get; set; }
    public double CenterPointY { get; set; }

}
/// <summary>
/// An opening placed on a wall. It holds its own position, the axis of the wall line it sits on,
/// its size, its floor and ceiling heights, and its mirror and angle values.
/// </summary>
public class CAD_DoorWinHole
{
    //实体坐标
    public double PointX { get; set; }
    public double PointY { get; set; }
    //所在线轴线坐标
    public double StartPointX { get; set; }
    public double StartPointY { get; set; }
    public double EndPointX { get; set; }
    public double EndPointY { get; set; }
    //长宽高
    public double Length { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    //离地高度
    public double FloorHeight { get; set; }
    //顶高
    public double CeilHeight { get; set; }
    //镜像获取翻转度数
    public double MirrorX { get; set; }
    public double MirrorZ { get; set; }

    public double Angle { get; set; }
    public CAD_DoorWinHoleType Type { get; set; }
    /// <summary>
    /// 标记该模型是否是一个外墙洞
    /// </summary>
    public bool isOutWall { get; set; }
}
/// <summary>
/// A placed product with two axis lines, Line1 and Line2, each having a begin, end and center
/// point. Its placed size (Length, Width, Height) sits beside the model's own size (defLength,
/// defWidth).
/// </summary>
public class CAD_Product
{
    //商品坐标，方便算移动距离
    public double PointX { get; set; }
    public double PointY { get; set; }
    //商品线轴线坐标
    public double Line1BeginX { get; set; }
    public double Line1BeginY { get; set; }
    public double Line1EndX { get; set; }
    public double Line1EndY { get; set; }
    public double Line1CenterX { get; set; }
    public double Line1CenterY { get; set; }

    public double Line2BeginX { get; set; }
    public double Line2BeginY { get; set; }
    public double Line2EndX { get; set; }
    public double Line2EndY { get; set; }
    public double Line2CenterX { get; set; }
    public double Line2CenterY { get; set; }

    //长宽高
    public double Length { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    //Model长宽
    public double defLength { get; set; }
    public double defWidth { get; set; }
    //镜像获取翻转度数
    public double MirrorX { get; set; }
    public double MirrorZ { get; set; }

    public double Angle { get; set; }

    public string ProductID { get; set; }
    public string textureID { get; set; }
    //迷你配件是否贴图
    public bool isMiniPro { get; set; }
    /// <summary>
    /// 方柱是否贴图
    /// </summary>
    public bool isPillars { get; set; }
    /// <summary>
    /// 商品类目，listSort
    /// </summary>
    public int categoryID { get; set; }

    //shipin
    public bool isShiPin { get; set; }
}
/// <summary>
/// Area is a double while Circumference is an int, so whoever fills this must round or cut any
/// fractional perimeter.
/// </summary>
public class CAD_RoomInfo
{
    public double PointX { get; set; }
    public double PointY { get; set; }

    public double Area { get; set; }
    public string Name { get; set; }
    public int Circumference { get; set; }

}
