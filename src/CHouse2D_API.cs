/// <summary>
/// Turns the 2D plan's scripts on and off when the view switches between 2D and 3D.
/// </summary>
public class CHouse2D_API
{
    /// <summary>
    /// Back in 2D: the 2D plan's scripts run again.
    /// </summary>
    public static void open2DScript()
    {
        Set2DScriptsEnabled(true);
    }

    /// <summary>
    /// Going to 3D: the 2D plan's scripts stop and its selection ends, so that its outline does not
    /// carry over into 3D.
    /// </summary>
    public static void close2DScript()
    {
        if (DrawLineTo2D.current != null)
        {
            DrawLineTo2D.current.clearCurDrawLine2DProduct();
        }
        DrawWallSizeInfo.showObjectBounds = false;
        DrawWallSizeInfo.furnitureBounds.Clear();
        Set2DScriptsEnabled(false);
    }

    static void Set2DScriptsEnabled(bool enabled)
    {
        if (DrawLineTo2D.current != null)
        {
            DrawLineTo2D.current.enabled = enabled;
        }
        if (DrawRoomScript.drawRoomScript != null)
        {
            DrawRoomScript.drawRoomScript.enabled = enabled;
        }
    }
}
