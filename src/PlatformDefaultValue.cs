/*
 * Static size, color, quality and zoom settings used for wall labels, points, close buttons and
 * scaling. The field initializers hold first values, and Start overwrites most of them once a
 * component instance starts. Code reading them before then sees the initializer values.
 */
using UnityEngine;

public class PlatformDefaultValue : MonoBehaviour {
    [HideInInspector]
    public static int wallLabelHeight = 14;
    [HideInInspector]
    public static int QiWuPCWallLabelBoxHeight = 0;

    [HideInInspector]
    public static Color wallLabelFontColor = Color.black;
    [HideInInspector]
    public static int wallLabelFontSize = 15;

    [HideInInspector]
    public static Color wallLabelDefaultFontColor = Color.black;
    [HideInInspector]
    public static int wallLabelSelectedFontSize = 16;

    [HideInInspector]
    public static int wallLabelwidth = 20;

    [HideInInspector]
    public static int pointSize = 22;

    [HideInInspector]
    public static int pointBoxSize = 22;

    [HideInInspector]
    public static int pointSelectedSize = 44;

    [HideInInspector]
    public static int pointSelectedBoxSize = 44;

    [HideInInspector]
    public static int closeBtnWidth = 46;

    [HideInInspector]
    public static int closeBtnHeight = 46;

    [HideInInspector]
    public static int closeBtnBoxWidth = 62;

    [HideInInspector]
    public static int closeBtnBoxHeight = 62;

    [HideInInspector]
    public static int wallSelectAlertAlphaNum = 100;

    [HideInInspector]
    public static int highTextureQuality = 0;

    [HideInInspector]
    public static int lowTextureQuality = 3;

    [HideInInspector]
    public static int wallZNum = -8;

    /// <summary>
    /// Start raises this from 0.15 to 0.3, while maxScaleSize stays at 10, giving a zoom range of
    /// 0.3 to 10.
    /// </summary>
    [HideInInspector]
    public static float minScaleSize = 0.15f;

    [HideInInspector]
    public static float maxScaleSize = 10f;

    [HideInInspector]
    public static int overlapDifference = 20;

    [HideInInspector]
    public static int maxLoadingNum = 5;

    /// <summary>
    /// Every instance writes the same values into shared statics, for example pointBoxSize 22 to
    /// 60, pointSelectedBoxSize 44 to 120 and wallZNum -8 to -30. QiWuPCWallLabelBoxHeight, both
    /// font colors, wallLabelwidth, maxScaleSize and maxLoadingNum are never reassigned and keep
    /// their initializers.
    /// </summary>
    void Start () {

        highTextureQuality = 0;
        lowTextureQuality = 3;

        wallSelectAlertAlphaNum = 150;

        wallLabelHeight = 40;
        wallLabelFontSize = 30;
        wallLabelSelectedFontSize = 32;

        pointSize = 22;
        pointBoxSize = 60;
        pointSelectedSize = 44;
        pointSelectedBoxSize = 120;

        closeBtnWidth = 80;
        closeBtnHeight = 80;
        closeBtnBoxWidth = 100;
        closeBtnBoxHeight = 100;

        wallZNum = -30;

        minScaleSize = 0.3f;

        overlapDifference = 10;

    }

}
