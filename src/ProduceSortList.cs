/// <summary>
/// What kind of item a product is; it decides how the product is created and measured.
/// </summary>
public enum ProduceSortList
{
    defaultCommon,
    defaultMenID,
    defultYangTai,
    defaultChuangID,
    defaultLuoDiChuangID,
    defaultWallHole,
    defaultQiangZhiID,
    defaultQiangZhuanID,
    defaultDiBanID,
    defaultDiZhuanID,
    defaultDiTanID,
    defaultTianHuaBanID,
    defaultDiaoDing,
    defaultDingXian,
    defaultTiJiaoXian,
    defaultKouBan,
    defaultLiang,
    defaultZhengQiang,
    defaultDiaoDengID,
    defaultXiDingDengID,
    defaultTongDeng,
    ceilLightID,
    defaultShiPinID,
    defaultPinHua,
    defaultDingQi,
    defaultBedID,
    defaultHuanRaoYi,
    defaultHuanRaoZhuo,
    defaultGuiZaoNiChanPin
}
