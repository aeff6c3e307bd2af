/// <summary>
/// What an item of each sort stands on: "wall" (on a wall face), "wallparent" (a whole wall),
/// "ceiling" or "floor".
/// </summary>
public static class TypeManager
{
    /// <summary>
    /// Maps a sort to one of four fixed strings with a single switch. The result depends only on
    /// the argument and no state is kept, so the method gives the same answer however often and
    /// from wherever it is called.
    /// </summary>
    public static string getTag(ProduceSortList proSort)
    {
        switch (proSort)
        {
            case ProduceSortList.defaultMenID:
            case ProduceSortList.defultYangTai:
            case ProduceSortList.defaultChuangID:
            case ProduceSortList.defaultLuoDiChuangID:
            case ProduceSortList.defaultWallHole:
            case ProduceSortList.defaultQiangZhiID:
            case ProduceSortList.defaultQiangZhuanID:
            case ProduceSortList.defaultTiJiaoXian:
            case ProduceSortList.defaultDingXian:
            case ProduceSortList.defaultPinHua:
                return "wall";
            // This is the only sort that gives "wallparent".
            case ProduceSortList.defaultZhengQiang:
                return "wallparent";
            case ProduceSortList.defaultTianHuaBanID:
            case ProduceSortList.defaultDiaoDing:
            case ProduceSortList.defaultKouBan:
            case ProduceSortList.defaultLiang:
            case ProduceSortList.defaultDiaoDengID:
            case ProduceSortList.defaultXiDingDengID:
            case ProduceSortList.defaultTongDeng:
            case ProduceSortList.ceilLightID:
                return "ceiling";
            // Every sort without a case of its own gives "floor", so callers never get null or any
            // string other than the four shown here.
            default:
                return "floor";
        }
    }
}
