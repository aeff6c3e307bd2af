using UnityEngine;
using GaiaDrawingEnginee;

/// <summary>
/// Lookups over the measured (Gaia) plan of AccurateDrawCreateGObj: its walls by GUID and the 2D
/// objects drawn for its attachments and wall marks.
/// </summary>
public class AccurateDrawShareMathods : MonoBehaviour
{
    public static AccurateDrawShareMathods current;
    /// <summary>Set while wall marks are being edited in 3D; 3D camera gestures wait.</summary>
    public bool showEditWallMark3D;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// The measured wall with this GUID, or null when the measured plan has none.
    /// </summary>
    public GaiaWall GetGaiaWallByWallGUID(string wallGUID)
    {
        return AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.Walls.Find(w => w.GUID == wallGUID);
    }

    /// <summary>
    /// The 2D object of a double-face attachment or wall mark: the object named by its GUID
    /// under accurateDraw2DParent.
    /// </summary>
    public GameObject get2DDoubleFaceAttachmentGObjByGUID(string guid)
    {
        return ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, guid);
    }
}
